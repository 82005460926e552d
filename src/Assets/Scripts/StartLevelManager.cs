/*
 * Prepares the level start screen. It shows the level number, instantiates the chosen level prefab
 * and builds a row of win-condition icons from its pass restrictions. On start it spends power and
 * loads the game scene through the Load scene; without enough power it sets showType 2 and hands
 * over to the power panel. The new-player guide value is advanced here and drives the play button
 * animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartLevelManager : MonoBehaviour
{
	public static StartLevelManager instance;

	public GameObject LevelObject;
	public GameObject conditionObjectList;

	public Text levelText;
	public bool isClose;

	public Button GamePlayBtn;

	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		GuideBtn ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void GuideBtn ()
	{
		// The play button animates only while newPlayGuide is 2.
		if (GlobalValue.newPlayGuide == 2) {
			GamePlayBtn.gameObject.GetComponent<Animation> ().Play ();
		} else {
			GamePlayBtn.gameObject.GetComponent<Animation> ().Stop ();
		}
	}

	public void LevelData ()
	{
		levelText.text = LocalizationService.Instance.GetTextByKey ("10005", GlobalValue.i_want_level.ToString ());
	}

	public void showCondition ()
	{
		// The prefab path is built from i_want_level, e.g. level 7 loads
		// LevelPrefab/chapter1/OneLevel7.
		GameObject myNode = Resources.Load ("LevelPrefab/chapter1/OneLevel" + GlobalValue.i_want_level, typeof(GameObject)) as GameObject;
		GameObject temp = GameObject.Instantiate (myNode);
		temp.transform.SetParent (LevelObject.transform, false);

		ArrayList conditionList = new ArrayList ();

		int count = 0;
		// passRestrict is read from LevelStructure.instance after the level is instantiated. Each
		// entry above 0 adds one icon, whose count and sprite are written through
		// ConditionManager.instance right after that icon is created.
		for (int i = 0; i < LevelStructure.instance.passRestrict.Length; i++) {
			if (LevelStructure.instance.passRestrict [i] > 0) {
				GameObject condition_Prefab = Resources.Load ("LevelPrefab/ConditionObject", typeof(GameObject)) as GameObject;
				GameObject condition_Object = GameObject.Instantiate (condition_Prefab);
				condition_Object.transform.SetParent (conditionObjectList.transform, false);
				condition_Object.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
				conditionList.Add (condition_Object);

				ConditionManager.instance.conditionCount.text = LevelStructure.instance.passRestrict [i].ToString ();

				// Indices 0 to 4 pick a road sprite with the level-range suffix, and 5 to 9 pick
				// fixed sprites; higher indices get no sprite assigned here.
				if (i == 0) {
					ConditionManager.instance.conditionImage.sprite = Resources.Load ("Playing Objects/Normal/empty" + roadType (), typeof(Sprite)) as Sprite;	
				} else if (i == 1) {
					ConditionManager.instance.conditionImage.sprite = Resources.Load ("Playing Objects/Normal/up" + roadType (), typeof(Sprite)) as Sprite;	
				} else if (i == 2) {
					ConditionManager.instance.conditionImage.sprite = Resources.Load ("Playing Objects/Normal/left" + roadType (), typeof(Sprite)) as Sprite;	
				} else if (i == 3) {
					ConditionManager.instance.conditionImage.sprite = Resources.Load ("Playing Objects/Normal/down" + roadType (), typeof(Sprite)) as Sprite;	
				} else if (i == 4) {
					ConditionManager.instance.conditionImage.sprite = Resources.Load ("Playing Objects/Normal/right" + roadType (), typeof(Sprite)) as Sprite;	
				} else if (i == 5) {
					ConditionManager.instance.conditionImage.sprite = Resources.Load ("Playing Objects/roadBlock/fish", typeof(Sprite)) as Sprite;
				} else if (i == 6) {
					ConditionManager.instance.conditionImage.sprite = Resources.Load ("Playing Objects/Normal/iceDown", typeof(Sprite)) as Sprite;
				} else if (i == 7) {
					ConditionManager.instance.conditionImage.sprite = Resources.Load ("Playing Objects/roadBlock/stone", typeof(Sprite)) as Sprite;
				} else if (i == 8) {
					ConditionManager.instance.conditionImage.sprite = Resources.Load ("Playing Objects/Jelly1", typeof(Sprite)) as Sprite;
				} else if (i == 9) {
					ConditionManager.instance.conditionImage.sprite = Resources.Load ("Playing Objects/roadBlock/monster", typeof(Sprite)) as Sprite;
				}
				count++;
			} 
		}

		// Icons are centred 70 apart, e.g. two icons sit at -35 and 35; with more than four, none
		// is positioned here.
		if (conditionList.Count == 1) {
			((GameObject)conditionList [0]).transform.localPosition = new Vector3 (0f, 1f, 1f);
		} else if (conditionList.Count == 2) {
			((GameObject)conditionList [0]).transform.localPosition = new Vector3 (-35f, 1f, 1f);
			((GameObject)conditionList [1]).transform.localPosition = new Vector3 (35f, 1f, 1f);
		} else if (conditionList.Count == 3) {
			((GameObject)conditionList [0]).transform.localPosition = new Vector3 (-70f, 1f, 1f);
			((GameObject)conditionList [1]).transform.localPosition = new Vector3 (0f, 1f, 1f);
			((GameObject)conditionList [2]).transform.localPosition = new Vector3 (70f, 1f, 1f);
		} else if (conditionList.Count == 4) {
			((GameObject)conditionList [0]).transform.localPosition = new Vector3 (-105f, 1f, 1f);
			((GameObject)conditionList [1]).transform.localPosition = new Vector3 (-35f, 1f, 1f);
			((GameObject)conditionList [2]).transform.localPosition = new Vector3 (35f, 1f, 1f);
			((GameObject)conditionList [3]).transform.localPosition = new Vector3 (105f, 1f, 1f);
		}
	}

	string roadType ()
	{
		// Levels 30 and below use no suffix, 31 to 60 use 2, 61 to 90 use 3, 91 to 120 use 4, and
		// anything above 120 uses none; e.g. level 45 loads up2.
		if (GlobalValue.i_want_level < 31) {
			return string.Empty;
		} else if (GlobalValue.i_want_level > 30 && GlobalValue.i_want_level < 61) {
			return "2";
		} else if (GlobalValue.i_want_level > 60 && GlobalValue.i_want_level < 91) {
			return "3";
		} else if (GlobalValue.i_want_level > 90 && GlobalValue.i_want_level < 121) {
			return "4";
		}
		return string.Empty;
	}

	public void clickStartGame ()
	{
		SoundController.Instance.PlaySound (SoundController.SOUND_TYPE.CLICK);
		// If i_recoverPower_time is 0, StartUI.RecoverTime is called before any power is spent.
		if (GlobalValue.i_recoverPower_time == 0) {
			StartUI.instance.RecoverTime ();
		}

		// Three power is needed; the scene loads 0.6 s later, and a guide value of 2 moves to 3.
		if (GlobalValue.i_powerCount >= 3) {
			StartUI.instance.PowerCountAnimation (3, 1);
			StartCoroutine (startScene ());
			if (GlobalValue.newPlayGuide == 2) {
				PlayerPrefs.SetInt ("Guide", 3);
				GlobalValue.newPlayGuide = PlayerPrefs.GetInt ("Guide");
			}
		} else {
			// showType 2 makes the power panel's close resume the level start.
			GlobalValue.showType = 2;
			StartUI.instance.closeStartToPower ();
		}

		// Runs after either branch, so a first click moves the guide from 0 to 1 even without
		// enough power.
		if (GlobalValue.newPlayGuide == 0) {
			GlobalValue.newPlayGuide = 1;
			PlayerPrefs.SetInt ("Guide", 1);
		}
	}

	IEnumerator startScene ()
	{
		yield return new WaitForSeconds (0.6f);

		// Loads the Load scene with GameScene as the target.
		GlobalValue.wantGoScene = "GameScene";
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Load");
	}
}
