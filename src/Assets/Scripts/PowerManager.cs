/*
 * Drives the power refill panel and the free-video countdown. FixedUpdate keeps
 * watchPowerVideoCount and i_recoverWatchPower_time in step: at 0 views it starts or shows a
 * cooldown and refills to 10 once that passes, and otherwise it clears the timer. OpenType, set by
 * showObject, routes purchases and rewards to the start screen (1) or the in-game UI (2).
 * GlobalValue.showType decides in closeSetting what opens after the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class PowerManager : MonoBehaviour
{
	
	public static PowerManager instance;

	public GAui PowerUI;
	public GAui PowerBg;
	private bool isClose;

	public Text watchCount;
	public Text CDTime;
	public Button freeBtn;

	public int OpenType;
	// Use this for initialization
	void Start ()
	{
		watchCount.text = GlobalValue.watchPowerVideoCount.ToString ()+"/10";
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	void Awake ()
	{
		instance = this;
	}

	void FixedUpdate ()
	{
		// Remaining seconds are shown as hours, minutes and seconds, e.g. 3725 gives 01:02:05;
		// once the remainder drops below zero the views refill to 10.
		if (GlobalValue.watchPowerVideoCount == 0) {
			if (GlobalValue.i_recoverWatchPower_time > 0) {
				System.DateTime epoch = System.TimeZone.CurrentTimeZone.ToLocalTime (new System.DateTime (1970, 1, 1, 0, 0, 0, 0));
				System.DateTime networkTime = System.DateTime.Now;
				long miliTime = (long)Math.Round ((networkTime - epoch).TotalMilliseconds, MidpointRounding.AwayFromZero);

				float tempTime = GlobalValue.i_recoverWatchPower_time - miliTime / 1000;

				if (tempTime < 0) {
					GlobalValue.i_recoverWatchPower_time = 0;
					GlobalValue.watchPowerVideoCount = 10;
					PlayerPrefs.SetInt ("watchPowerVideoCount", GlobalValue.watchPowerVideoCount);
					watchCount.text = GlobalValue.watchPowerVideoCount.ToString () + "/10";
				} else {
					int time_h = (int)tempTime / 3600;
					int time_m = ((int)tempTime - time_h * 3600) / 60;
					int time_s = (int)tempTime - time_h * 3600 - time_m * 60;

					CDTime.text = string.Format ("{0:D2}:{1:D2}:{2:D2}", time_h, time_m, time_s);
					freeBtn.GetComponent<Button> ().interactable = false;
				}
			} else {
				// At zero views with no timer set, a timer starts here.
				RecoverTime ();
			}
		} else {
			// Any remaining views clear the timer and re-enable the free button.
			GlobalValue.i_recoverWatchPower_time = 0;
			PlayerPrefs.SetString ("recoverWatchPower_time", "0");
			CDTime.text = LocalizationService.Instance.GetTextByKey ("10002");
			freeBtn.GetComponent<Button> ().interactable = true;
		}
	}

	public void RecoverTime ()
	{
		// Next refill time in local-time seconds since 1970, persisted as a string.
		System.DateTime epoch = System.TimeZone.CurrentTimeZone.ToLocalTime (new System.DateTime (1970, 1, 1, 0, 0, 0, 0));
		System.DateTime networkTime = System.DateTime.Now;
		long miliTime = (long)Math.Round ((networkTime - epoch).TotalMilliseconds, MidpointRounding.AwayFromZero);

		GlobalValue.i_recoverWatchPower_time = miliTime / 1000 + GlobalValue.i_Watch_CD;

		PlayerPrefs.SetString ("recoverWatchPower_time", GlobalValue.i_recoverWatchPower_time.ToString ());
	}

	public void showObject (int type)
	{
		PowerUI.MoveIn (GUIAnimSystem.eGUIMove.Self);
		PowerBg.Anim_In_Fade ();
		OpenType = type;

		// Close clicks are ignored for 0.5 s after opening, until canClose runs.
		GlobalValue.canClose = false;
		Invoke ("canClose", 0.5f);
	}

	void canClose ()
	{
		GlobalValue.canClose = true;
	}

	public void closeClick ()
	{
		SoundController.Instance.PlaySound (SoundController.SOUND_TYPE.CLICK);
		if (!isClose && GlobalValue.canClose) {
			moveUpPos ();
			// A normal close drops a pending store request (1) and restores the upward slide
			// positions.
			if (GlobalValue.showType == 1) {
				GlobalValue.showType = 0;
			}
			isClose = true;
			PowerUI.MoveOut (GUIAnimSystem.eGUIMove.Self);
			PowerBg.Anim_Out_Fade ();
			StartCoroutine (closeSetting ());
		}

	}

	public void closeThis ()
	{
		if (!isClose) {
			// showType 2, set when a level is started without enough power, becomes 3 so that
			// closeSetting opens the store instead of resuming.
			if (GlobalValue.showType == 2) {
				GlobalValue.showType = 3;
			}
			isClose = true;
			PowerUI.MoveOut (GUIAnimSystem.eGUIMove.Self);
			PowerBg.Anim_Out_Fade ();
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

		// Values 1 and 3 open the store. Value 2 resets to 0 and resumes the flow that opened the
		// panel: level info for OpenType 1, or the defeat animation for OpenType 2.
		if (GlobalValue.showType == 1) {
			UIViewManager.instance.StoreClick (2);
		} else if (GlobalValue.showType == 2) {
			GlobalValue.showType = 0;
			if (OpenType == 1) {
				StartUI.instance.showGamePlayUI ();
				StartLevelManager.instance.showCondition ();
				StartLevelManager.instance.LevelData ();
			} else if (OpenType == 2) {
				UIManager.instance.DefeateAnim ();
			}
		} else if (GlobalValue.showType == 3) {
			UIViewManager.instance.StoreClick (2);
		}
	}

	public void showCoinStore ()
	{
		// Only a 0 becomes 1, so a 2 stays for closeThis to turn into 3; the panel then slides out
		// downwards.
		if (GlobalValue.showType == 0) {
			GlobalValue.showType = 1;
		}
		moveDownPos ();
		closeThis ();
	}

	public void BuyPower ()
	{
		SoundController.Instance.PlaySound (SoundController.SOUND_TYPE.CLICK);
		// Needs 12 coins to trade for 15 power; otherwise it hands off to the coin store.
		if (GlobalValue.coinCount >= 12) {
			if (OpenType == 1) {
				StartUI.instance.PowerCountAnimation (15, 2);
				StartUI.instance.CoinCountAnimation (12, 1);
			} else if (OpenType == 2) {
				UIManager.instance.consumePower (15, 2);
				UIManager.instance.consumeCoin (12, 1);
			}
		} else {
			showCoinStore ();
		}
	}

	public void FreePower ()
	{
		if (GlobalValue.watchPowerVideoCount > 0) {
			SoundController.Instance.PlaySound (SoundController.SOUND_TYPE.CLICK);
			ADSController.Instance.ShowVideoAds (ADSController.AdsType.POWER);
		}
	}

	public void GetPowerReturn ()
	{
		// Each reward uses up one view, is persisted, and grants 3 power to the UI chosen by
		// OpenType.
		GlobalValue.watchPowerVideoCount--;
		PlayerPrefs.SetInt ("watchPowerVideoCount", GlobalValue.watchPowerVideoCount);
		watchCount.text = GlobalValue.watchPowerVideoCount.ToString () + "/10";

		if (OpenType == 1) {
			StartUI.instance.PowerCountAnimation (3, 2);
		} else if (OpenType == 2) {
			UIManager.instance.consumePower (3, 2);
		}
	}

	public void moveUpPos ()
	{
		// Sets both the move-in and move-out ends, so the next show also enters from this side.
		PowerUI.m_MoveIn.BeginPos.y = 900;
		PowerUI.m_MoveIn.Position.y = 900;
		PowerUI.m_MoveOut.Position.y = 900;
		PowerUI.m_MoveOut.EndPos.y = 900;
	}

	public void moveDownPos ()
	{
		PowerUI.m_MoveIn.BeginPos.y = -900;
		PowerUI.m_MoveIn.Position.y = -900;
		PowerUI.m_MoveOut.Position.y = -900;
		PowerUI.m_MoveOut.EndPos.y = -900;
	}
}
