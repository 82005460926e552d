/*
 * Drives the main screen's counters, timers and panels. Each FixedUpdate runs two countdowns
 * stored as deadlines in seconds since the Unix epoch. When the power deadline passes, power gains
 * 3, capped at 15. The gift button stays greyed and disabled until its own deadline passes.
 * showGamePlayUI opens the game-play panel; closeStartUI or closeStartToPower close it, using
 * StartLevelManager.isClose as a lock that the delayed closeUI coroutine releases. The count
 * animations change GlobalValue and PlayerPrefs at once and only tick the labels over time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GUIAnimSystem;


public class StartUI : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the StartUI that woke most recently is the one other scripts reach.
    /// </summary>
    public static StartUI instance;

    public GameObject startGameUI;

    public GameObject SettingGameUI;

    public GameObject StoreGameUI;

    public GameObject GiftGameUI;

    public GameObject RateGameUI;

    public GameObject WaitingUI;

    public GameObject LevelObject;

    public GameObject conditionObjectList;

    public Text powerCount;
    //恢复体力
    public Text PowerRecover;
    //回復体力進度條
    public Image process;

    public Text coinCount;

    //startgameui gui
    public GAui GamePlayUI;
    public GAui GamePlayBg;

    /// <summary>
    /// Start value and delta for the running power animation; a second call before it ends
    /// overwrites them for the first coroutine too.
    /// </summary>
    public int powerValue;
    public int changePower;
    public int coinValue;
    public int changeCoin;

    public Text GiftCD;

    public Image GiftImageLight1;
    public Image GiftImageLight2;

    public Button GiftBtn;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        startGameUI.gameObject.SetActive(false);
        SettingGameUI.gameObject.SetActive(false);


        powerCount.text = GlobalValue.i_powerCount.ToString();

        coinCount.text = GlobalValue.coinCount.ToString();

        // The gift image shows only once the highest level reached exceeds 1.
        if (GlobalValue.i_player_max_level > 1)
        {
            LevelGameManager.instance.UIGifyImage.gameObject.SetActive(true);
        }
        else
        {
            LevelGameManager.instance.UIGifyImage.gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        //体力回复
        if (GlobalValue.i_powerCount < 15)
        {
            // A deadline of 0 means no countdown is running, so the else branch starts one through
            // RecoverTime.
            if (GlobalValue.i_recoverPower_time > 0)
            {
                // Taking the epoch in local time and subtracting it from local now gives roughly
                // the seconds since the Unix epoch, matching the scale of the deadline.
                System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
                System.DateTime now = System.DateTime.Now;
                long millisecondNow = (long)Math.Round((now - startTime).TotalMilliseconds, MidpointRounding.AwayFromZero);

                // millisecondNow / 1000 is integer division, so the remaining time is counted in
                // whole seconds.
                float overTime = GlobalValue.i_recoverPower_time - millisecondNow / 1000;

                if( overTime < 0 )
                {
                    GlobalValue.i_recoverPower_time = 0;
                    // Adds 3 per elapsed deadline but never goes past 15: 10 becomes 13, 14
                    // becomes 15. Zeroing the deadline makes the next step start a new countdown
                    // if power is still below 15.
                    GlobalValue.i_powerCount = Math.Min(GlobalValue.i_powerCount + 3, 15);
                    PlayerPrefs.SetInt("powerCount", GlobalValue.i_powerCount);
                    powerCount.text = GlobalValue.i_powerCount.ToString();
                }
                else
                {
                    // Splits the remaining seconds: 3725 gives h 1, m 2, s 5.
                    int h = (int)overTime / 3600;
                    int m = ((int)overTime - h * 3600) / 60;
                    int s = (int)overTime - h * 3600 - m * 60;

                    // Shows the elapsed share of i_power_CD: with a 600-second cooldown and 150
                    // seconds left, the fill is 0.75.
                    process.fillAmount = 1 - (overTime / GlobalValue.i_power_CD);

                    // Only placeholders 1 and 2 are used, so the label shows minutes and seconds;
                    // 3725 seconds appears as 02:05.
                    PowerRecover.text = string.Format("{1:D2}:{2:D2}", h, m, s);
                }

             
            }
            else
            {
                RecoverTime();
            }
        }
        else
        {
            // At 15 or more, the timer is cleared on every step and the label shows the localized
            // text for key 10001 with a full bar.
            GlobalValue.i_recoverPower_time = 0;
            PlayerPrefs.SetString("recoverPowerTime", "0");

            PowerRecover.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey("10001");
            process.fillAmount = 1;
        }


        //小猫的礼物
        if (GlobalValue.i_Gift_time > 0)
        {
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            System.DateTime now = System.DateTime.Now;
            long millisecondNow = (long)Math.Round((now - startTime).TotalMilliseconds, MidpointRounding.AwayFromZero);

            // Same deadline arithmetic as the power timer, applied to i_Gift_time.
            float overTime = GlobalValue.i_Gift_time - millisecondNow / 1000;

            if (overTime < 0)
            {
                // Only zeroes the deadline; the next step takes the else branch, which restores
                // the button.
                GlobalValue.i_Gift_time = 0;

            }
            else
            {
                int h = (int)overTime / 3600;
                int m = ((int)overTime - h * 3600) / 60;
                int s = (int)overTime - h * 3600 - m * 60;

                GiftCD.text = string.Format("{1:D2}:{2:D2}", h, m, s);

                // While the cooldown runs, the lights are hidden, the button gets the grey sprite
                // and is disabled, its animation is stopped and its rotation is reset to upright.
                GiftImageLight1.gameObject.SetActive(false);
                GiftImageLight2.gameObject.SetActive(false);

                //更改图片和修改触发
                GiftBtn.image.sprite = Resources.Load("UI/GiftView/GiftBoxGray", typeof(Sprite)) as Sprite;
                GiftBtn.GetComponent<Button>().interactable = false;
                GiftBtn.GetComponent<Animation>().Stop();
                GiftBtn.transform.localRotation = Quaternion.Euler(0,0,0);
               
            }
        }
        else
        {
            // With no cooldown, this branch runs on every step: it keeps GiftTime at "0", clears
            // the label, shows the lights, enables the button and calls its animation's Play.
            GlobalValue.i_Gift_time = 0;
            PlayerPrefs.SetString("GiftTime", "0");

            GiftCD.text = string.Empty;

            GiftImageLight1.gameObject.SetActive(true);
            GiftImageLight2.gameObject.SetActive(true);

            //更改图片和修改触发
            GiftBtn.image.sprite = Resources.Load("UI/GiftView/GiftBox1", typeof(Sprite)) as Sprite;
            GiftBtn.GetComponent<Button>().interactable = true;

            GiftBtn.GetComponent<Animation>().Play();
        }
    }

    //将System.DateTime类型数据转换为int
    int ConvertDateTimeInt(System.DateTime time)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;
    }

    /// <summary>
    /// Starts a power countdown whose deadline is now in seconds plus i_power_CD; now 1000000 with
    /// a cooldown of 600 gives 1000600, saved as a string under recoverPowerTime.
    /// </summary>
    public void RecoverTime()
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));

        System.DateTime now = System.DateTime.Now;
        long millisecondNow = (long)Math.Round((now - startTime).TotalMilliseconds, MidpointRounding.AwayFromZero);

        GlobalValue.i_recoverPower_time = millisecondNow / 1000 + GlobalValue.i_power_CD;
        PlayerPrefs.SetString("recoverPowerTime", GlobalValue.i_recoverPower_time.ToString());

    }

    public void closeStartUI()
    {
        // While newPlayGuide is 2, this method does nothing.
        if( GlobalValue.newPlayGuide != 2 )
        {

            // Rejects a close already in progress, or one within 0.5 seconds of showGamePlayUI;
            // setting isClose blocks further closes until closeUI clears it.
            if ( StartLevelManager.instance.isClose  || !GlobalValue.canClose)
            {
                return;
            }
            StartLevelManager.instance.isClose = true;

            // showType is reset to 0 here, so closeUI won't call PowerClick on this path.
            if (GlobalValue.showType == 2)
            {
                UIViewManager.instance.moveViewUpPos(GamePlayUI);
                GlobalValue.showType = 0;
            }
            UIViewManager.instance.CloseGamePlayUI(GamePlayUI,GamePlayBg);
            StartCoroutine(closeUI());
        }
    }

    /// <summary>
    /// Unlike closeStartUI, ignores the guide step and canClose and leaves showType unchanged, so
    /// with showType 2 closeUI afterwards calls PowerClick(1).
    /// </summary>
    public void closeStartToPower()
    {
        if (StartLevelManager.instance.isClose )
        {
            return;
        }
        StartLevelManager.instance.isClose = true;

        if (GlobalValue.showType == 2)
        {
            UIViewManager.instance.moveViewDownPos(GamePlayUI);
        }

        UIViewManager.instance.CloseGamePlayUI(GamePlayUI, GamePlayBg);
        StartCoroutine(closeUI());
    }

    private IEnumerator closeUI()
    {
        // Waits 0.5 seconds after the close animation starts before clearing the content.
        yield return new WaitForSeconds(0.5f);
        

        //障碍物
        for (int i = 0; i < LevelObject.transform.childCount; i++)
        {
            // Destroy takes effect after the current frame, so childCount stays the same during
            // the loop and every child is reached by index.
            Destroy(LevelObject.transform.GetChild(i).gameObject);
        }

        //条件物质
        for (int i = 0; i < conditionObjectList.transform.childCount; i++)
        {
            Destroy(conditionObjectList.transform.GetChild(i).gameObject);
        }


        LevelGameManager.instance.canSlide = true;

        startGameUI.gameObject.SetActive(false);

        StartLevelManager.instance.isClose = false;

        if (GlobalValue.showType == 2)
        {
            UIViewManager.instance.PowerClick(1);
        }
    }

    public void showGamePlayUI()
    {

        if (GlobalValue.showType == 2)
        {
            UIViewManager.instance.moveViewDownPos(GamePlayUI);
        }
        // Sliding stays off while the panel is open; closeUI turns it back on.
        LevelGameManager.instance.canSlide = false;
        startGameUI.gameObject.SetActive(true);

        GamePlayUI.MoveIn(GUIAnimSystem.eGUIMove.FromTop);
        GamePlayBg.Anim_In_Fade();

        // Closing is blocked for 0.5 seconds; Invoke finds canClose by its name, so renaming that
        // method would keep closing blocked.
        GlobalValue.canClose = false;
        Invoke("canClose", 0.5f);
        
    }

    private void canClose()
    {
        GlobalValue.canClose = true;
    }

    public void SettingClick()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        LevelGameManager.instance.canSlide = false;
        SettingGameUI.gameObject.SetActive(true);
        SettingManager.instance.showObject();
    }

    public void GiftClick()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        LevelGameManager.instance.canSlide = false;

        GiftGameUI.gameObject.SetActive(true);
        GiftManager.instance.showObject();

        //新手引导的调整位置
        if (GlobalValue.newPlayGuide == 7)
        {
            // Advances the guide from step 7 to 8, stores it, reads it back into GlobalValue and
            // then hides the gift guide.
            PlayerPrefs.SetInt("Guide", 8);
            GlobalValue.newPlayGuide = PlayerPrefs.GetInt("Guide");
            LevelGameManager.instance.GiftGuide.gameObject.SetActive(false);
        }
    }

    public void RateClick()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        LevelGameManager.instance.canSlide = false;
        
        RateGameUI.gameObject.SetActive(true);
        
        RateManager.instance.showObject();
    }

    public void ReturnNowLevelClick()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        
        GlobalValue.moveToNowLevel = true;
        
    }


    /************************体力动画*****************************/
    public void PowerCountAnimation(int count,int symbol)
    {
        // symbol 1 subtracts and any other value adds. GlobalValue and the powerCount pref change
        // at once, while the coroutine counts the label one unit per tick, every 0.2 s down or 0.1
        // s up. With power 10, count 3 and symbol 1, 7 is stored now and the label shows 9, 8, 7
        // over 0.6 s.
        powerValue = GlobalValue.i_powerCount;
        changePower = count;
        if (symbol == 1)
        {
            StartCoroutine(subPowerCountAnim());
            GlobalValue.i_powerCount -= changePower;
        }
        else
        {
            StartCoroutine(addPowerCountAnim());
            GlobalValue.i_powerCount += changePower;
        }
        PlayerPrefs.SetInt("powerCount", GlobalValue.i_powerCount);
    }
    IEnumerator subPowerCountAnim()
    {
        // A count of 0 or less skips the loop and only resets the scale; each tick enlarges the
        // label to 1.3, and it returns to 1 after the last tick.
        for (int i = 1; i <= changePower; i++)
        {
            yield return new WaitForSeconds(0.2f);
            powerCount.text = (powerValue - i).ToString();
            powerCount.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
        }
        powerCount.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    IEnumerator addPowerCountAnim()
    {
        for (int i = 1; i <= changePower; i++)
        {
            yield return new WaitForSeconds(0.1f);
            powerCount.text = (powerValue + i).ToString();
            powerCount.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
        }
        powerCount.transform.localScale = new Vector3(1f, 1f, 1f);
    }
    /************************************************************/

    /************************金币动画*****************************/
    public void CoinCountAnimation(int count,int symbol)
    {
        // Same scheme as PowerCountAnimation, applied to coins and the coinCount pref.
        coinValue = GlobalValue.coinCount;
        changeCoin = count;
        if (symbol == 1)
        {
            StartCoroutine(subCoinCountAnim());
            GlobalValue.coinCount -= changeCoin;
        }
        else
        {
            StartCoroutine(addCoinCountAnim());
            GlobalValue.coinCount += changeCoin;
        }
        PlayerPrefs.SetInt("coinCount", GlobalValue.coinCount);
    }
    IEnumerator subCoinCountAnim()
    {
        for (int i = 1; i <= changeCoin; i++)
        {
            yield return new WaitForSeconds(0.2f);
            coinCount.text = (coinValue - i).ToString();
            coinCount.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
        }
        coinCount.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    IEnumerator addCoinCountAnim()
    {
        for (int i = 1; i <= changeCoin; i++)
        {
            yield return new WaitForSeconds(0.1f);
            coinCount.text = (coinValue + i).ToString();
            coinCount.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
        }
        coinCount.transform.localScale = new Vector3(1f, 1f, 1f);
    }
    /************************************************************/
    
    public void showRateView()
    {
        // Offers the rate panel at highest level 5, 10 or 15 unless isRate is set; a missing
        // isRate key reads as 0.
        if(GlobalValue.i_player_max_level == 5 || GlobalValue.i_player_max_level == 10 || GlobalValue.i_player_max_level == 15 )
        {
            if ( PlayerPrefs.GetInt("isRate") == 0 )
            {
                RateClick();
            }
        }
    }

}
