/*
 * Runs the store panel: it slides and fades in and out, it meters free coin videos with a
 * persisted cooldown, and it routes coins from videos or purchases to the start screen or the
 * in-game UI. showObject records which screen opened the panel (OpenType) and which view
 * (m_ViewType). FixedUpdate ticks the cooldown whenever the video count is zero. After the 0.8
 * second close animation, closeSetting uses those two values to resume the caller. GlobalValue
 * holds the shared counters and the canClose gate.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour
{
	public static StoreManager instance;

	public GAui StoreUI;

	public GAui StoreBg;

	private bool isClose;

	public Text watchCount;

	public Text CDTime;

	public Button freeBtn;

	private int OpenType;

	private int m_ViewType;

	public GameObject ScrollView;

	public GameObject TapTap;

	// Use this for initialization
	void Start () {
		// isAmazon shows the TapTap object and hides ScrollView; every other build shows
		// ScrollView instead.
		if (NorvaZoUtils.Instance.isAmazon) {
			TapTap.SetActive(true);
			ScrollView.SetActive(false);
		}else{
			TapTap.SetActive(false);
			ScrollView.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate(){
		// The cooldown only runs once all free videos are used up; any remaining count clears the
		// deadline and enables the free button.
		if(GlobalValue.watchCoinVideoCount==0){
			// i_recoverWatchCoin_time is a deadline in seconds since a 1970 epoch converted to
			// local time; zero means no deadline is set yet.
			if(GlobalValue.i_recoverWatchCoin_time>0){
				System.DateTime startDateTime=TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
				System.DateTime now=System.DateTime.Now;
				long nowTimeStep=(long)Math.Round((now-startDateTime).TotalMilliseconds,MidpointRounding.AwayFromZero);

				// Integer division drops the milliseconds, so with a deadline 3725 seconds away
				// this shows 01:02:05.
				float countDown=GlobalValue.i_recoverWatchCoin_time-nowTimeStep/1000;
				if(countDown<0){
					GlobalValue.i_recoverWatchCoin_time=0;
					// Once the deadline passes, the count refills to the fixed maximum of 10, and
					// that value is persisted.
					GlobalValue.watchCoinVideoCount=10;
					PlayerPrefs.SetInt("watchCoinVideoCount",GlobalValue.watchCoinVideoCount);
					watchCount.text=GlobalValue.watchCoinVideoCount+"/10";

				}else{
					int hour=(int)countDown/3600;
					int minute=((int)countDown-hour*3600)/60;
					int seconds=(int)countDown-hour*3600-minute*60;
					CDTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, seconds);
					freeBtn.GetComponent<Button>().interactable=false;
				}
			}else{
				// Starts a fresh cooldown the first frame the count is zero and no deadline
				// exists.
				RecoverTime();
			}
		}else{
			GlobalValue.i_recoverWatchCoin_time=0;
			PlayerPrefs.SetString("recoverWatchCoin_time","0");
			CDTime.text=MonoSingleton<LocalizationService>.Instance.GetTextByKey("10002");
			freeBtn.GetComponent<Button>().interactable=true;
		}
	}

	/// <summary>
	/// Sets the deadline to the current epoch seconds plus i_Watch_CD, stored as a string so the
	/// long value survives restarts.
	/// </summary>
	public void RecoverTime(){
	System.DateTime startDateTime=TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
	System.DateTime now=System.DateTime.Now;
	long nowTimeStep=(long)Math.Round((now-startDateTime).TotalMilliseconds,MidpointRounding.AwayFromZero);

		GlobalValue.i_recoverWatchCoin_time=nowTimeStep/1000+GlobalValue.i_Watch_CD;
		PlayerPrefs.SetString("recoverWatchCoin_time",GlobalValue.i_recoverWatchCoin_time.ToString());
	}

	void Awake(){
		instance = this;
	}

	public void showObject(int type,int ViewType){
		StoreUI.MoveIn (GUIAnimSystem.eGUIMove.SelfAndChildren);
		StoreBg.Anim_In_Fade ();
		OpenType=type;
		m_ViewType=ViewType;
		// Closing stays blocked for half a second so the opening click can't close the panel at
		// once; Invoke finds canClose by its name.
		GlobalValue.canClose=false;
		Invoke("canClose",0.5f);
	}

	void canClose(){
		GlobalValue.canClose=true;
	}

	public void closeClick(){
		// isClose stops a second close from starting while the 0.8 second coroutine is pending.
		if(!isClose){
            if(GlobalValue.canClose){
                SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
			    isClose=true;
			    StoreUI.MoveOut (GUIAnimSystem.eGUIMove.SelfAndChildren);
			    StoreBg.Anim_Out_Fade ();
			    StartCoroutine(closeSetting());
            }
		}
	}

	IEnumerator closeSetting(){
		// Waits for the slide and fade out to finish before deactivating the object.
		yield return new WaitForSeconds(0.8f);
		if (GameManager.instance) {
			GameManager.instance.isBusy=false;
		} else if (LevelGameManager.instance) {
			LevelGameManager.instance.canSlide=true;
		}
		this.gameObject.SetActive (false);
        isClose=false;
		if(GlobalValue.showType!=0){
			// showType 3 is changed to 2 before PowerClick runs.
			if(GlobalValue.showType==3){
				GlobalValue.showType=2;
			}
			UIViewManager.instance.PowerClick(OpenType);
		}

		if (OpenType == 2 && m_ViewType == 1) {
			UIManager.instance.returnDefateAnim();
		}else if(OpenType==2&&m_ViewType==3){
			UIManager.instance.buySkill(GlobalValue.chooseSkillType);
		}
	}

	public void FreeCoin(){
		if(GlobalValue.watchCoinVideoCount>0){
			SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
			ADSController.Instance.ShowVideoAds(2);
		}
	}

	public void GetFreeCoinReturn(){
		// Each call spends one free video, then updates the counter label and the saved value.
		GlobalValue.watchCoinVideoCount--;
		PlayerPrefs.SetInt("watchCoinVideoCount",GlobalValue.watchCoinVideoCount);
		watchCount.text=GlobalValue.watchCoinVideoCount+"/10";
		// OpenType 1 sends coins to StartUI, OpenType 2 to UIManager; any other value grants
		// nothing here.
		if(OpenType==1){
			StartUI.instance.CoinCountAnimation(2,2);
		}else if(OpenType==2){
			UIManager.instance.consumeCoin(2,2);
		}
	}

    public void buyCoin(string CONSUMABLE_PRODUCT_ID){
		NorvaZoUtils.Instance.BuyItemDelegate(CONSUMABLE_PRODUCT_ID);
	}

	public void GetIAPCoinReturn(int count){
        if(OpenType==1){
			StartUI.instance.CoinCountAnimation(count,2);
		}else if(OpenType==2){
			UIManager.instance.consumeCoin(count,2);
		}
	}
}
