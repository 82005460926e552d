/*
 * Runs the level-map screen's intro. On a first start it shows the start button, and the sign-in
 * panel too when the PlayerPrefs flag is 0; later starts allow sliding at once. A click fades the
 * start UI, and 0.5 s later UIMoveIn brings in the HUD and tweens LevelObject up to y = 0. That
 * tween's iTween callback, AnimationEnd, turns sliding back on. MoveBg reads the static instance
 * and canSlide, and it only scrolls while canSlide is true.
 */
using UnityEngine;
using System.Collections;
using GUIAnimSystem;

public class LevelGameManager : MonoBehaviour {

	public static LevelGameManager instance;
	/// <summary>
	/// Kept false while the intro tween runs; AnimationEnd sets it back to true once LevelObject
	/// reaches y = 0.
	/// </summary>
	public bool canSlide;

	public GAui startUIGameBtn;
	public GAui startUIGrayBg;

	public GAui UIcoinObject;
	public GAui UIpowerObject;
	public GAui UIsettingButton;
	public GAui UIphotoButton;
	public GAui UIGifyImage;

	public GameObject LevelObject;

	public GameObject StartGameUI;
	public GameObject SignInObject;
	public GameObject GiftGuide;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
		if(GlobalValue.i_start){
			if(PlayerPrefs.GetInt ("IsSignIn") == 0){
				SignInObject.gameObject.SetActive(true);
			}else{
				SignInObject.gameObject.SetActive(false);
			}
			StartGameUI.gameObject.SetActive(true);
			startUIGameBtn.MoveIn(eGUIMove.Self_And_Childs);
			canSlide = false;
		}else{
			canSlide = true;
			StartUI.instance.showRateView();
			if(GlobalValue.newPlayGuide == 7){
				GiftGuide.gameObject.SetActive(true);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void startUIGameClick(){
		SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
		StartGameUI.gameObject.SetActive(true);
		startUIGameBtn.MoveOut( GUIAnimSystem.eGUIMove.Self_And_Childs);
		startUIGrayBg.Anim_Out_Fade();
		StartCoroutine(UIMoveInDelay());
	}
	
	private IEnumerator UIMoveInDelay()
	{
		yield return new WaitForSeconds(0.5f);
		UIMoveIn();
	}
	
	///////////////動畫
	public void UIMoveIn(){
		canSlide = false;
		UIcoinObject.MoveIn( GUIAnimSystem.eGUIMove.Self_And_Childs);
		UIpowerObject.MoveIn( GUIAnimSystem.eGUIMove.Self_And_Childs);
		UIGifyImage.MoveIn( GUIAnimSystem.eGUIMove.Self_And_Childs);
		UIsettingButton.MoveIn( GUIAnimSystem.eGUIMove.Self_And_Childs);
		UIphotoButton.MoveIn( GUIAnimSystem.eGUIMove.Self_And_Childs);
		StartGameUI.gameObject.SetActive(false);
		
		// Keeps the current x and moves only y to 0; MoveBg.Start parks LevelObject at y = -800,
		// so this slides the map up into view.
		Hashtable args = new Hashtable();
		args.Add("time", 0.5f);
		args.Add("x", LevelObject.transform.localPosition.x);
		args.Add("y", 0);
		args.Add("z", 0);
		args.Add("islocal", true);
		args.Add("oncomplete", "AnimationEnd");
		args.Add("oncompleteparams", LevelObject);
		args.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(LevelObject, args);
		// Cleared here so that the next Start of this scene takes the non-intro branch.
		GlobalValue.i_start = false;
	}

	public void AnimationEnd(GameObject obj){
		canSlide = true;
		NorvaZoUtils.Instance.SocialLogin();
		NorvaZoUtils.Instance.FetchPromo();
	}

	public void UIMoveOut(){
		UIcoinObject.MoveOut( GUIAnimSystem.eGUIMove.Self_And_Childs);
		UIpowerObject.MoveOut( GUIAnimSystem.eGUIMove.Self_And_Childs);
		UIGifyImage.MoveOut( GUIAnimSystem.eGUIMove.Self_And_Childs);
		UIsettingButton.MoveOut( GUIAnimSystem.eGUIMove.Self_And_Childs);
		UIphotoButton.MoveOut( GUIAnimSystem.eGUIMove.Self_And_Childs);

		
		// Reverse of UIMoveIn: drops LevelObject back to y = -800 over 1 s with no callback, so
		// canSlide is left as it was.
		Hashtable args = new Hashtable();
		args.Add("time", 1.0f);
		args.Add("x", LevelObject.transform.localPosition.x);
		args.Add("y", -800);
		args.Add("z", 0);
		args.Add("islocal", true);
		iTween.MoveTo(LevelObject, args);
	}
}
