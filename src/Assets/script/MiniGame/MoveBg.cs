/*
 * Scrolls the level map with parallax. A one-finger horizontal drag moves four backdrop layers and
 * LevelObject by the finger's x delta times 0.3, 0.35, 0.6 and 0.9, and after release the last
 * frame's delta decays as inertia. Drags and inertia are clamped between a start pose and an end
 * pose. After each unclamped move, addSections loads the section prefabs near the view, destroys
 * distant ones and places the current-level marker once its section exists. Scrolling runs only
 * while LevelGameManager.instance.canSlide is true, and GlobalValue fields choose the start level,
 * auto-scroll and the delayed opening of the next level.
 */
using UnityEngine;
using System.Collections;

public class MoveBg : MonoBehaviour {
	
	public GameObject FarObject;
	public GameObject CloudObject;
	public GameObject MiddleObject;
	public GameObject NearObject;
	public GameObject LevelObject;
	public GameObject NowLevelImage;

	private Vector2 _prevPosition;
	/// <summary>
	/// True between a touch's Began and Ended phases; inertia runs only while it is false.
	/// </summary>
	private bool touched;
	/// <summary>
	/// Last frame's drag delta, which TranslateBg keeps applying and shrinking after the finger
	/// lifts.
	/// </summary>
	private Vector2 deltaV;
	private GameObject root;

	/// <summary>
	/// Section prefabs indexed by type - 1, with SectionsPosX holding the matching local x; their
	/// clones are found again through Unity's "SectionN(Clone)" naming.
	/// </summary>
	public GameObject[] Sections;
	public int[] SectionsPosX;
	public int level;

	// Use this for initialization
	void Start () {
		root = GameObject.Find("MapCanvas");
		level = GlobalValue.i_player_max_level;
		NowLevelImage.gameObject.SetActive(false);
		if(GlobalValue.i_want_level != 0 && GlobalValue.i_want_level != GlobalValue.i_player_max_level){
			level = GlobalValue.i_want_level;
		}
		// The delay is 2 s, the same length as movePenguin's tween, when isReach is set and the
		// chosen level is the newest one; otherwise it is 1 s.
		if(GlobalValue.isNextLevel){
			if(GlobalValue.isReach && GlobalValue.i_want_level == GlobalValue.i_player_max_level){
				Invoke("openNextLevel", 2.0f);
			}else{
				Invoke("openNextLevel", 1.0f);
			}
		}
		LevelObject.transform.localPosition = new Vector3(root.GetComponent<RectTransform>().rect.width / 2, 0, 0);
		// Each level is 200 units along LevelObject, which moves at 0.9 of the drag, hence the
		// division: level 10 gives toPos 2222.2, and LevelObject shifts 2000. PosY -800 parks the
		// map below view until UIMoveIn tweens it up.
		float toPos = level * 200 / 0.9f;
		moveBg(-toPos, -800);
		// On a return visit the intro button is skipped and the HUD comes in after 0.2 s.
		if(!GlobalValue.i_start){
			StartCoroutine(UIMoveInDelay());
		}
	}
	
	/// <summary>
	/// Advances i_want_level by one and clears isNextLevel so this runs once. Past level 89 the
	/// waiting panel is shown instead of the level dialog, and sliding is disabled either way.
	/// </summary>
	private void openNextLevel(){
		if(GlobalValue.i_want_level != 0 && GlobalValue.isNextLevel){
			GlobalValue.isNextLevel = false;
			GlobalValue.i_want_level++;
			LevelGameManager.instance.canSlide = false;
			if(GlobalValue.i_want_level > 89){
				StartUI.instance.WaitingUI.gameObject.SetActive(true);
				LevelGameManager.instance.canSlide = false;
				WaitingManager.instance.showObject(1);
			}else{
				StartUI.instance.startGameUI.gameObject.SetActive(true);
				StartLevelManager.instance.showCondition();
				StartLevelManager.instance.LevelData();
				StartUI.instance.showGamePlayUI();
			}
		}
	}

	/// <summary>
	/// Maps a level to its section in blocks of 15: below 16 gives 1, 16-30 gives 2, and so on up
	/// to 106-120 giving 8; 121 and above keep the default 1.
	/// </summary>
	public int GetSectionType(int level) {
		int type = 1;
		if (level < 16){
			type = 1;
		}else if(level > 15 && level < 31){
			type =  2;
		}else if(level > 30 && level < 46){
			type =  3;
		}else if(level > 45 && level < 61){
			type =  4;
		}else if(level > 60 && level < 76){
			type =  5;
		}else if(level > 75 && level < 91){
			type =  6;
		}else if(level > 90 && level < 106){
			type =  7;
		}else if(level > 105 && level < 121){
			type =  8;
		}
		return type;
	}

	/// <summary>
	/// Ensures that section type and the section before it are children of LevelObject,
	/// instantiating each only when no clone with that name is found.
	/// </summary>
	public void addSections1(int type) {
		if(LevelObject.transform.Find("Section" + type + "(Clone)") == null){
			GameObject section1 = Instantiate(Sections[type-1], Vector3.zero, Quaternion.identity);
			section1.transform.SetParent(LevelObject.transform);
			section1.transform.localScale = new Vector3(1, 1, 1);
			section1.transform.localPosition = new Vector3(SectionsPosX[type-1], 0, 0);
		}
		if(LevelObject.transform.Find("Section" + (type-1) + "(Clone)") == null){
			GameObject section2 = Instantiate(Sections[type-2], Vector3.zero, Quaternion.identity);
			section2.transform.SetParent(LevelObject.transform);
			section2.transform.localScale = new Vector3(1, 1, 1);
			section2.transform.localPosition = new Vector3(SectionsPosX[type-2], 0, 0);
		}
	}

	/// <summary>
	/// Same as addSections1 but with the section after type; addSections calls it only for the
	/// first band, loading sections 1 and 2.
	/// </summary>
	public void addSections2(int type) {
		if(LevelObject.transform.Find("Section" + type + "(Clone)") == null){
			GameObject section1 = Instantiate(Sections[type-1], Vector3.zero, Quaternion.identity);
			section1.transform.SetParent(LevelObject.transform);
			section1.transform.localScale = new Vector3(1, 1, 1);
			section1.transform.localPosition = new Vector3(SectionsPosX[type-1], 0, 0);
		}
		if(LevelObject.transform.Find("Section" + (type+1) + "(Clone)") == null){
			GameObject section2 = Instantiate(Sections[type], Vector3.zero, Quaternion.identity);
			section2.transform.SetParent(LevelObject.transform);
			section2.transform.localScale = new Vector3(1, 1, 1);
			section2.transform.localPosition = new Vector3(SectionsPosX[type], 0, 0);
		}
	}

	/// <summary>
	/// Searches the whole scene by name, not just LevelObject's children, and GameObject.Find sees
	/// only active objects.
	/// </summary>
	public void removeSection(int type) {
		if (GameObject.Find("Section"+type+"(Clone)") != null) {
			GameObject Section = GameObject.Find("Section"+type+"(Clone)");
			Destroy(Section);
		}
	}
	
	private IEnumerator UIMoveInDelay()
	{
		yield return new WaitForSeconds(0.2f);
		LevelGameManager.instance.UIMoveIn();
	}

	/// <summary>
	/// Walks the marker from the newest level's node to the next one over 2 s, and AnimationEnd
	/// restarts its Animation on arrival. The target x adds 2800 per section before the node's own
	/// x: level 20 is in section 2, so the target is 2800 plus that node's local x.
	/// </summary>
	public void movePenguin(){
		NowLevelImage.GetComponent<Animation>().Stop();
		Hashtable args = new Hashtable();
		args.Add("time", 2.0f);
		args.Add("easeType", iTween.EaseType.linear);
		args.Add("islocal", true);
		Vector3 Section = LevelObject.transform.Find("Section"+ GetSectionType(GlobalValue.i_player_max_level + 1) + "(Clone)/LevelObject" + (GlobalValue.i_player_max_level + 1)).localPosition;
		args.Add("position", new Vector3((GetSectionType(GlobalValue.i_player_max_level + 1) - 1) * 2800 + Section.x, Section.y + 50, 1));
		args.Add("oncomplete", "AnimationEnd");
		args.Add("oncompleteparams", NowLevelImage);
		args.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(NowLevelImage.gameObject, args);
	}

	public void AnimationEnd(GameObject obj){
		obj.GetComponent<Animation>().Play();
	}
	
	// Update is called once per frame
	void Update () {
		// Input and auto-scroll are both ignored while canSlide is false.
		if(LevelGameManager.instance.canSlide){
			HandleTouchInput();
			if(GlobalValue.moveToNowLevel){
				moveNowLevel();
			}
		}
	}
	
	void HandleTouchInput(){
		// Only single-finger touches drag; with zero or several fingers the map coasts on deltaV.
		if( Input.touchCount == 1 )
		{
			// get current touch position and magnitude from the first touch
			Touch touch1 = Input.GetTouch(0);
			if( touch1.phase == TouchPhase.Began )
			{
				this.touched = true;
				this.deltaV = Vector2.zero;
				_prevPosition = touch1.position;
			}
			else if( touch1.phase == TouchPhase.Moved )
			{
				Vector2 _nowPos = touch1.position;
				float movePos = _nowPos.x - _prevPosition.x;
				// Stored so the last frame's movement carries on as inertia after release.
				deltaV = _nowPos - _prevPosition;
				this._prevPosition = _nowPos;
				moveBg(movePos, 0);
			}
			else if( touch1.phase == TouchPhase.Ended )
			{
				this.touched = false;
			}
		}
		else
		{
			// With no touches, apply the calculated deltaV
			if(!touched){
				TranslateBg();
			}
		}
	}
	
	void HandleMouseInput( )
	{
		if( Input.GetMouseButtonDown( 0 ) ) 
		{
			
			this.deltaV = Vector2.zero;
			_prevPosition = Input.mousePosition;
		}
		else if( Input.GetMouseButton( 0 ) ) 
		{
			Vector2 _nowPos = Input.mousePosition;
			float movePos = _nowPos.x - _prevPosition.x;
			deltaV = _nowPos - _prevPosition;
			this._prevPosition = _nowPos;
			moveBg(movePos, 0);
		}
		else if( Input.GetMouseButtonUp( 0 ) )
		{
		}
		else
		{
			TranslateBg();
		}
	}
	
	/// <summary>
	/// Adds the drag to each layer at its own rate (far 0.3, cloud 0.35, middle 0.6, near and
	/// LevelObject 0.9) for parallax; layer y is forced to 0 while LevelObject takes PosY.
	/// </summary>
	void moveScene(float movePos, float PosY){
		FarObject.transform.localPosition = new Vector3 (FarObject.transform.localPosition.x + (movePos * 0.3f), 0, 0);
		CloudObject.transform.localPosition = new Vector3 (CloudObject.transform.localPosition.x + (movePos * 0.35f), 0, 0);
		MiddleObject.transform.localPosition = new Vector3 (MiddleObject.transform.localPosition.x + (movePos * 0.6f), 0, 0);
		NearObject.transform.localPosition = new Vector3 (NearObject.transform.localPosition.x + (movePos * 0.9f), 0, 0);
		LevelObject.transform.localPosition = new Vector3 (LevelObject.transform.localPosition.x + (movePos * 0.9f), PosY, 0);
	}

	void moveStartPos(float PosY){
		FarObject.transform.localPosition = new Vector3 (0, 0, 0);
		CloudObject.transform.localPosition = new Vector3 (0, 0, 0);
		MiddleObject.transform.localPosition = new Vector3 (0, 0, 0);
		NearObject.transform.localPosition = new Vector3 (0, 0, 0);
		LevelObject.transform.localPosition = new Vector3 (root.GetComponent<RectTransform>().rect.width / 2, PosY, 0);
	}

	/// <summary>
	/// The end pose equals moveNowPos with toPos of about -27422.2: 0.3, 0.35, 0.6 and 0.9 times
	/// that give the four layer values, and LevelObject sits 24680 left of centre.
	/// </summary>
	void moveEndPos(float PosY){
		FarObject.transform.localPosition = new Vector3 (-8226.667f, 0, 0);
		CloudObject.transform.localPosition = new Vector3 (-9597.777f, 0, 0);
		MiddleObject.transform.localPosition = new Vector3 (-16453.334f, 0, 0);
		NearObject.transform.localPosition = new Vector3 (-24680, 0, 0);
		LevelObject.transform.localPosition = new Vector3 (root.GetComponent<RectTransform>().rect.width / 2 - 24680, PosY, 0);
	}

	void moveNowPos(float toPos){
		FarObject.transform.localPosition = new Vector3 (toPos * 0.3f, 0, 0);
		CloudObject.transform.localPosition = new Vector3 (toPos * 0.35f, 0, 0);
		MiddleObject.transform.localPosition = new Vector3 (toPos * 0.6f, 0, 0);
		NearObject.transform.localPosition = new Vector3 (toPos * 0.9f, 0, 0);
		LevelObject.transform.localPosition = new Vector3 (root.GetComponent<RectTransform>().rect.width / 2 + (toPos * 0.9f), 0, 0);
	}

	/// <summary>
	/// Each frame deltaV loses 5 × deltaTime of itself, about 8% per frame at 60 fps. The far
	/// layer's next x is clamped against 0 and -8226.667, the same bounds moveBg uses.
	/// </summary>
	void TranslateBg()
	{
		if( deltaV != Vector2.zero )
		{
			// use Lerp for smooth deceleration
			deltaV -= deltaV * Time.deltaTime * 5f;
			if(FarObject.transform.localPosition.x + (deltaV.x * 0.3f) > 0){
				moveStartPos(0);
			}else if(FarObject.transform.localPosition.x + (deltaV.x * 0.3f) < -8226.667f){
				moveEndPos(0);
			}else{
				moveScene(deltaV.x, 0);
				addSections();
			}
		}
	}

	/// <summary>
	/// Auto-scrolls toward the newest level by 300 units of drag per frame, and snaps with
	/// moveNowPos once the next step would pass the target. Only the far layer's x is compared, at
	/// its 0.3 rate: for max level 50, toPos is -11111.1 and the far target is -3333.3.
	/// </summary>
	public void moveNowLevel(){
		Vector3 movePos = new Vector3 (300, 0, 0);
		float toPos = -((float)GlobalValue.i_player_max_level * 200 / 0.9f);
		if(FarObject.transform.localPosition.x < toPos * 0.3f){
			if(FarObject.transform.localPosition.x + (movePos.x * 0.3f) > toPos * 0.3f){
				GlobalValue.moveToNowLevel = false;
				moveNowPos(toPos);
			}else{
				moveScene(movePos.x, 0);
			}
		}else if(FarObject.transform.localPosition.x > toPos * 0.3f){
			if(FarObject.transform.localPosition.x - (movePos.x * 0.3f) < toPos * 0.3f){
				GlobalValue.moveToNowLevel = false;
				moveNowPos(toPos);
			}else{
				moveScene(-movePos.x, 0);
			}
		}else{
			GlobalValue.moveToNowLevel = false;
		}
		addSections();
	}

	/// <summary>
	/// If the far layer would pass 0 or -8226.667, the whole scene snaps to the start or end pose
	/// and sections are not updated; otherwise the scene moves and sections are updated.
	/// </summary>
	void moveBg(float movePos, float PosY){
		if(FarObject.transform.localPosition.x + (movePos * 0.3f) > 0){
			moveStartPos(PosY);
		}else if(FarObject.transform.localPosition.x + (movePos * 0.3f) < -8226.667f){
			moveEndPos(PosY);
		}else{
			moveScene(movePos, PosY);
			addSections();
		}
	}

	/// <summary>
	/// Picks a band by how far LevelObject's x lies left of screen centre. For example, 5000 left
	/// falls in the 4200 to 7600 band, which loads sections 3 and 2 and destroys 1 and 4.
	/// </summary>
	void addSections() {
		float Location = LevelObject.transform.localPosition.x;
		float nowPos = root.GetComponent<RectTransform>().rect.width / 2;
		if(nowPos - 1400 < Location){
			addSections2(1);
		}else if(Location <= nowPos - 1400 && Location > nowPos - 4200){
			addSections1(2);
			removeSection(3);
		}else if(Location <= nowPos - 4200 && Location > nowPos - 7600){
			addSections1(3);
			removeSection(1);
			removeSection(4);
		}else if(Location <= nowPos - 7600 && Location > nowPos - 10400){
			addSections1(4);
			removeSection(2);
			removeSection(5);
		}else if(Location <= nowPos - 10400 && Location > nowPos - 13400){
			addSections1(5);
			removeSection(3);
			removeSection(6);
		}else if(Location <= nowPos - 13400 && Location > nowPos - 16600){
			addSections1(6);
			removeSection(4);
			removeSection(7);
		}else if(Location <= nowPos - 16600 && Location > nowPos - 19600){
			addSections1(7);
			removeSection(5);
			removeSection(8);
		}else if(Location <= nowPos - 19600 && Location > nowPos - 22200){
			addSections1(8);
			removeSection(6);
		}
		
		// The marker is placed only while it is still inactive and its section has been loaded, 50
		// units above the node. With isReach set it starts on the newest level's node and
		// movePenguin walks it to the next; otherwise it appears directly on the next level.
		if(GlobalValue.isReach){
			if(LevelObject.transform.Find("Section"+ GetSectionType(GlobalValue.i_player_max_level) + "(Clone)") != null && !NowLevelImage.gameObject.activeSelf){
				NowLevelImage.gameObject.SetActive(true);
				Vector3 Section = LevelObject.transform.Find("Section"+ GetSectionType(GlobalValue.i_player_max_level) + "(Clone)/LevelObject" + GlobalValue.i_player_max_level).localPosition;
				NowLevelImage.transform.localPosition = new Vector3((GetSectionType(GlobalValue.i_player_max_level) - 1) * 2800 + Section.x, Section.y + 50, 1);
				NowLevelImage.transform.SetAsLastSibling();
				movePenguin();
			}
		}else{
			if(LevelObject.transform.Find("Section"+ GetSectionType(GlobalValue.i_player_max_level + 1) + "(Clone)") != null && !NowLevelImage.gameObject.activeSelf){
				NowLevelImage.gameObject.SetActive(true);
				Vector3 Section = LevelObject.transform.Find("Section"+ GetSectionType(GlobalValue.i_player_max_level + 1) + "(Clone)/LevelObject" + (GlobalValue.i_player_max_level + 1)).localPosition;
				NowLevelImage.transform.localPosition = new Vector3((GetSectionType(GlobalValue.i_player_max_level + 1) - 1) * 2800 + Section.x, Section.y + 50, 1);
				NowLevelImage.transform.SetAsLastSibling();
			}
		}
	}
}
