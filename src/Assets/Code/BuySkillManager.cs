/*
 * Runs the popup for buying one extra use of a skill with coins. showObject stores the skill type
 * (1 to 5), fills in its icon, name and price, and blocks closing for half a second. The buy
 * button either adds a use and spends coins, or closes the popup and opens the store. Both close
 * paths share the isClose and canClose flags, and both wait 0.8 s for the out animations before
 * deactivating the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BuySkillManager : MonoBehaviour {

	public static BuySkillManager instance;

	public GAui buySkillView;
	public GAui buySkillGrayBG;

	public Button buyBtn;

	public Image skillIcon;
	public Text costText;
	public Text skillName;

	/// <summary>
	/// Set while a close is running, so repeated taps start only one close coroutine.
	/// </summary>
	private bool isClose = false;

	/// <summary>
	/// False until canCloseView runs 0.5 s after showObject, and close and store clicks are ignored
	/// until then.
	/// </summary>
	private bool canClose;
	private int m_type;

	void Start () {
	
	}


	void Awake(){
		instance = this;
	}

	void Update () {
	
	}

	/// <summary>
	/// Type 1 to 5 picks the sprite, the localization key and the displayed price, and these prices
	/// match the costs charged in buySkillClick. Any other type keeps the previous sprite and price
	/// and shows the skillName1 text.
	/// </summary>
	void skillType(){
		string temp = "skillName1";
		
		if(m_type == 1){
			skillIcon.sprite = Resources.Load("UI/Skill/removeOne",
			                                  typeof(Sprite)) as Sprite;
			temp = "skillName1";
			costText.text = "3";
		}else if(m_type == 2){
			skillIcon.sprite = Resources.Load("UI/Skill/removeSame",
			                                  typeof(Sprite)) as Sprite;
			temp = "skillName2";
			costText.text = "4";
		}else if(m_type == 3){
			skillIcon.sprite = Resources.Load("UI/Skill/changeDirection",
			                                  typeof(Sprite)) as Sprite;
			temp = "skillName3";
			costText.text = "5";
		}else if(m_type == 4){
			skillIcon.sprite = Resources.Load("UI/Skill/removeLine",
			                                  typeof(Sprite)) as Sprite;
			temp = "skillName4";
			costText.text = "6";
		}else if(m_type == 5){
			skillIcon.sprite = Resources.Load("UI/Skill/removeBorder",
			                                  typeof(Sprite)) as Sprite;
			temp = "skillName5";
			costText.text = "7";
		}
		skillName.text = MonoSingleton<LocalizationService>.Instance.GetTextByKeyWithLocalize(temp,
		                                                                                                            MonoSingleton<LocalizationService>.Instance.Localization);
	}

	public void showObject(int type){
		buySkillView.MoveIn (GUIAnimSystem.eGUIMove.SelfAndChildren);
		buySkillGrayBG.Anim_In_Fade ();

		// Marks the game busy while the popup is open, and closeSetting clears the flag again.
		GameManager.instance.isBusy = true;
		
		m_type = type;
		
		skillType ();
		
		canClose = false;
		
		Invoke ("canCloseView", 0.5f);
	}
	void canCloseView(){
		canClose = true;
	}

	public void closeClick(){
		if(isClose == false && canClose == true){
			isClose = true;

			UIManager.instance.deletePowerAndCoin ();

			buySkillView.MoveOut (GUIAnimSystem.eGUIMove.SelfAndChildren);
			buySkillGrayBG.Anim_Out_Fade ();

			StartCoroutine (closeSetting());
		}
	}

	IEnumerator closeSetting(){
		yield return new WaitForSeconds (0.8f);

		// Only one manager is updated: GameManager when it is present, otherwise LevelGameManager.
		if (GameManager.instance) {
			GameManager.instance.isBusy = false;
		} else if (LevelGameManager.instance) {
			LevelGameManager.instance.canSlide = true;
		}
		gameObject.SetActive (false);
		isClose = false;
	}


	public void buySkillClick(){
		SoundController.Instance.PlaySound (SoundController.SOUND_TYPE.CLICK);
		// The price is the type plus 2 coins, so type 3 needs at least 5. When the coins fall
		// short, the popup closes and the store opens instead.
		if (m_type == 1 && GlobalValue.coinCount >= 3) {
			refreshSkill();
			UIManager.instance.consumeCoin(3,1);

		} else if (m_type == 2 && GlobalValue.coinCount >= 4) {
			refreshSkill();
			UIManager.instance.consumeCoin(4,1);
			
		} else if (m_type == 3 && GlobalValue.coinCount >= 5) {
			refreshSkill();
			UIManager.instance.consumeCoin(5,1);
			
			
		} else if (m_type == 4 && GlobalValue.coinCount >= 6) {
			refreshSkill();
			UIManager.instance.consumeCoin(6,1);
			
			
		} else if (m_type == 5 && GlobalValue.coinCount >= 7) {
			refreshSkill();
			UIManager.instance.consumeCoin(7,1);
			
			
		} else {
			showStore();
		}
	}

	public void showStore()
	{

		if(isClose == false && canClose == true){
			isClose = true;
			
			
			buySkillView.MoveOut (GUIAnimSystem.eGUIMove.SelfAndChildren);
			buySkillGrayBG.Anim_Out_Fade ();
			
			StartCoroutine (closeThis());
		}
	}
	
	IEnumerator closeThis(){
		yield return new WaitForSeconds (0.8f);
		
		// Unlike closeSetting, this leaves GameManager busy, and the store view is opened right
		// after.
		if (GameManager.instance) {
			GameManager.instance.isBusy = true;
		} else if (LevelGameManager.instance) {
			LevelGameManager.instance.canSlide = true;
		}
		gameObject.SetActive (false);
		isClose = false;

		UIViewManager.instance.StoreClick (3);
		
	}

	/// <summary>
	/// Adds one stored use. For type 3 with 1 saved, skillCount3 becomes 2 in PlayerPrefs and
	/// GlobalValue.skillCount[2] becomes 2, then the skill buttons refresh.
	/// </summary>
	void refreshSkill(){

		int skillCountTemp = 1 + PlayerPrefs.GetInt ("skillCount" + m_type.ToString ());
		PlayerPrefs.SetInt ("skillCount" + m_type.ToString (), skillCountTemp);

		int tempItem = PlayerPrefs.GetInt ("skillCount" + m_type.ToString ());

		GlobalValue.skillCount [m_type - 1] = tempItem;
		SkillManager.instance.updateSkillCount ();
	}
}
