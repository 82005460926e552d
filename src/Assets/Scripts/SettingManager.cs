/*
 * Settings panel for the music and sound toggles, language display, rating, restart, and leaving
 * to the level scene. Music and sound states live in PlayerPrefs as IsMusic and IsSound. A stored
 * 1 shows the on sprite, and 0 (also the default for a missing key) shows the off sprite; Start
 * and the click handlers keep the icons in step with those keys.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SettingManager : MonoBehaviour
{
	public static SettingManager instance;
	public GAui SettingUI;
	public GAui SettingBg;
	private bool isClose;

	public Text languageText;

	public GameObject LanguageObject;
	public Button RateBtn;

	public Image musicImage;
	public Image soundImage;

	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		updateLanguage ();
		updateRateBtn ();
		// updateMusicBtn and updateSoundBtn take 0 for on, the inverse of the stored flag; stored
		// values other than 0 or 1 leave the icons unset.
		if (PlayerPrefs.GetInt ("IsMusic") == 0) {
			updateMusicBtn (1);
		} else if (PlayerPrefs.GetInt ("IsMusic") == 1) {
			updateMusicBtn (0);
		}
		if (PlayerPrefs.GetInt ("IsSound") == 0) {
			updateSoundBtn (1);
		} else if (PlayerPrefs.GetInt ("IsSound") == 1) {
			updateSoundBtn (0);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void showObject ()
	{
		SettingUI.MoveIn (GUIAnimSystem.eGUIMove.Self);
		SettingBg.Anim_In_Fade ();
	}

	public void closeClick ()
	{
		if (!isClose) {
			SoundController.Instance.PlaySound (SoundController.SOUND_TYPE.CLICK);
			isClose = true;
			SettingUI.MoveOut (GUIAnimSystem.eGUIMove.Self);
			SettingBg.Anim_Out_Fade ();
			StartCoroutine (closeSetting ());
		}
	}

	IEnumerator closeSetting ()
	{
		yield return new WaitForSeconds (0.8f);
		if (GameManager.instance) {
			GameManager.instance.isBusy = false;
		} else {
			if (LevelGameManager.instance) {
				LevelGameManager.instance.canSlide = true;
			}
		}
		gameObject.SetActive (false);
		isClose = false;
	}

	public void resetClick ()
	{
		SoundController.Instance.PlaySound (SoundController.SOUND_TYPE.CLICK);
		// Reloads the current scene through the legacy level API.
		Application.LoadLevel (Application.loadedLevel);
	}

	public void exitClick ()
	{
		SoundController.Instance.PlaySound (SoundController.SOUND_TYPE.CLICK);
		GlobalValue.isGameOver = false;
		// Goes through the Load scene with LevelScene as the target. i_want_level is stepped back
		// by one unless it is 0 or equal to i_player_max_level.
		GlobalValue.wantGoScene = "LevelScene";
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Load");
		if (GlobalValue.i_want_level != 0 && GlobalValue.i_want_level != GlobalValue.i_player_max_level) {
			GlobalValue.i_want_level--;
		}
	}

	public void moreGameClick ()
	{
		SoundController.Instance.PlaySound (SoundController.SOUND_TYPE.CLICK);
		NorvaZoUtils.Instance.MoreGame ();
	}

	public void ChangeLanguage ()
	{
		SoundController.Instance.PlaySound (SoundController.SOUND_TYPE.CLICK);
		LanguageObject.SetActive (true);
	}

	public void updateLanguage ()
	{
		// Shows the text under the language key for the current localization.
		languageText.text = LocalizationService.Instance.GetTextByKeyWithLocalize ("language", LocalizationService.Instance.Localization);
	}

	public void updateRateBtn ()
	{
		// Only disables; nothing here re-enables the button once isRate is 1.
		if (PlayerPrefs.GetInt ("isRate") == 1) {
			RateBtn.GetComponent<Button> ().interactable = false;
		}
	}

	public void FBLike ()
	{
		SoundController.Instance.PlaySound (SoundController.SOUND_TYPE.CLICK);
		NorvaZoUtils.Instance.OpenNorvaZoFacebookPage ();
	}

	public void musicClick ()
	{
		int musicNum = PlayerPrefs.GetInt ("IsMusic");
		// Toggles the stored flag, the icon and the mute state together; a stored value other than
		// 0 or 1 is left unchanged.
		if (musicNum == 0) {
			updateMusicBtn (0);
			PlayerPrefs.SetInt ("IsMusic", 1);
			SoundController.Instance.MuteBgMusic (false);
		} else if (musicNum == 1) {
			updateMusicBtn (1);
			PlayerPrefs.SetInt ("IsMusic", 0);
			SoundController.Instance.MuteBgMusic (true);
		}
	}

	public void soundClick ()
	{
		int soundNum = PlayerPrefs.GetInt ("IsSound");
		// Same toggle as musicClick, for IsSound and all sounds.
		if (soundNum == 0) {
			updateSoundBtn (0);
			PlayerPrefs.SetInt ("IsSound", 1);
			SoundController.Instance.MuteAllSound (false);
		} else if (soundNum == 1) {
			updateSoundBtn (1);
			PlayerPrefs.SetInt ("IsSound", 0);
			SoundController.Instance.MuteAllSound (true);
		}
	}

	public void updateMusicBtn (int type)
	{
		if (type == 0) {
			// The sprite is loaded from Resources on each call.
			musicImage.sprite = (Sprite)Resources.Load ("UI/setting/musicOn", typeof(Sprite));
		} else {
			musicImage.sprite = (Sprite)Resources.Load ("UI/setting/musicOff", typeof(Sprite));
		}
	}

	public void updateSoundBtn (int type)
	{

		if (type == 0) {
			soundImage.sprite = (Sprite)Resources.Load ("UI/setting/soundOn", typeof(Sprite));
		} else {
			soundImage.sprite = (Sprite)Resources.Load ("UI/setting/soundOff", typeof(Sprite));
		}
	}
}
