/*
 * Runs the in-game HUD for one level. Start hides the result and settings panels, instantiates the
 * level prefab chosen by GlobalValue.i_want_level, then records the level's starting move count,
 * which later serves as the denominator for the step bar that Update slides down. Pass-condition
 * badges are built once in showCondition and counted down by updateCondition through the shared
 * Objects list. Power and coin changes update GlobalValue and PlayerPrefs at once while coroutines
 * tick the on-screen numbers toward the new value. Skill buttons either raise mode flags or open
 * the purchase dialog, and the defeat panel leads to extra moves, the store or the power screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several instances exist, only the last one awakened stays reachable
    /// here.
    /// </summary>
    public static UIManager instance;
    public Text moveCounts;
    public Text LevelText;
    public Text ScoreScore;
    public GameObject PassObject;
    public GameObject DefeatedObject;
    public GameObject SettingObject;
    public GameObject PowerAndCoinObject;
    public GameObject buySkillObject;
    public Image process;
    public Image[] stars;
    /// <summary>
    /// Skill1 to Skill5 raise useSkill together with one of the five mode flags below;
    /// CloseUseSkillBg lowers all six together.
    /// </summary>
    public bool useSkill;
    public bool deleteOneRoad;
    public bool deleteSameRoad;
    public bool deleteOneLineRoad;
    public bool deleteborderRoad;
    public bool changeRoadDirection;
    public GAui UIcoinObject;
    public GAui UIpowerObject;
    public GAui DefeatedGrayBg;
    public GAui DefeatedView;
    public Text powerCount;
    public Text coinCount;
    /// <summary>
    /// Starting value and amount for the counter animation in progress: consumePower and
    /// consumeCoin write them, and the sub/add coroutines read them on every step rather than
    /// capturing them once.
    /// </summary>
    public int powerValue;
    public int changePower;
    public int coinValue;
    public int changeCoin;
    public Image stepProgress;
    public GameObject skillObject;
    public GameObject PassCountObject;
    /// <summary>
    /// While true, Update lowers stepProgress toward the remaining-move ratio and clears the flag
    /// once it gets there.
    /// </summary>
    public bool stepIsChange = false;
    /// <summary>
    /// Condition badge clones in creation order; showCondition lays them out by their count and
    /// updateCondition searches them by conditionType.
    /// </summary>
    ArrayList Objects = new ArrayList();

    void Awake()
    {
        // Awake runs before any Start in the scene, so instance is already set when Start methods
        // run.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        PassObject.gameObject.SetActive(false);
        DefeatedObject.gameObject.SetActive(false);
        SettingObject.gameObject.SetActive(false);
        GameObject canvas = GameObject.Find("Canvas");
        // The prefab path ends with the level number, so level 12 loads
        // LevelPrefab/chapter1/OneLevel12. LevelStructure.instance is read only after this level
        // object exists.
        GameObject levelPrefab = Resources.Load("LevelPrefab/chapter1/OneLevel" + GlobalValue.i_want_level, typeof(GameObject)) as GameObject;
        GameObject levelClone = Instantiate(levelPrefab);
        // Assigning transform.parent keeps the clone's world position, unlike the SetParent(...,
        // false) call used for the badges.
        levelClone.transform.parent = canvas.transform;
        moveCounts.text = LevelStructure.instance.levelRounds.ToString();
        // Saved starting move budget: the step bar shows levelRounds divided by this value, both
        // in Update and in getMoreSteps.
        GlobalValue.saveNowLevelStep = LevelStructure.instance.levelRounds;
        stepProgress.fillAmount = 1;
        // The level number is passed as the argument of localized text 10005; the score line
        // starts at 0 through text 10013.
        LevelText.text = LocalizationService.Instance.GetTextByKey("10005", GlobalValue.i_want_level.ToString());
        ScoreScore.text = LocalizationService.Instance.GetTextByKey("10013", "0");
        showCondition();
        // The bar's material reads _Fill, so it is kept equal to fillAmount here and wherever
        // fillAmount changes.
        stepProgress.material.SetFloat("_Fill", 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (stepIsChange)
        {
            // The target is remaining moves over starting moves. With 20 starting and 15 left, the
            // bar stops at 0.75, reached from 1.0 after about 25 frames of 0.01 each, so the speed
            // follows the frame rate.
            if (stepProgress.fillAmount > (float)LevelStructure.instance.levelRounds / (float)GlobalValue.saveNowLevelStep)
            {
                stepProgress.fillAmount = stepProgress.fillAmount - 0.01f;
                stepProgress.material.SetFloat("_Fill", stepProgress.fillAmount);
            }
            else
            {
                stepIsChange = false;
            }
        }
    }

    /// <summary>
    /// Adds one badge per positive entry in passRestrict and uses the entry's index as the
    /// condition kind. Indices 0 to 4 use the empty, up, left, down and right road sprites with the
    /// chapter suffix from roadType; 5 to 9 use fixed sprites. Indices above 9 get a count but keep
    /// the prefab's sprite.
    /// </summary>
    public void showCondition()
    {
        int number = 0;//通關條件數量
        for (int i = 0; i < LevelStructure.instance.passRestrict.Length; i++)
        {
            if (LevelStructure.instance.passRestrict[i] > 0)
            {
                GameObject conditionPrefab = Resources.Load("LevelPrefab/ConditionObject", typeof(GameObject)) as GameObject;
                // Instantiate runs the clone's Awake, so ConditionManager.instance now refers to
                // this clone and the next lines configure it.
                GameObject conditionClone = Instantiate(conditionPrefab);
                // worldPositionStays false keeps the prefab's local layout under PassCountObject;
                // the next line then halves the badge's size.
                conditionClone.transform.SetParent(PassCountObject.transform, false);
                conditionClone.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                Objects.Add(conditionClone);
                // updateCondition later matches against this value to find the badge for a
                // condition kind.
                ConditionManager.instance.conditionType = i;
                ConditionManager.instance.conditionCount.text = LevelStructure.instance.passRestrict[i].ToString();
                if (i == 0)
                {
                    ConditionManager.instance.conditionImage.sprite = Resources.Load("Playing Objects/Normal/empty" + roadType(), typeof(Sprite)) as Sprite;
                }
                else if (i == 1)
                {
                    ConditionManager.instance.conditionImage.sprite = Resources.Load("Playing Objects/Normal/up" + roadType(), typeof(Sprite)) as Sprite;
                }
                else if (i == 2)
                {
                    ConditionManager.instance.conditionImage.sprite = Resources.Load("Playing Objects/Normal/left" + roadType(), typeof(Sprite)) as Sprite;
                }
                else if (i == 3)
                {
                    ConditionManager.instance.conditionImage.sprite = Resources.Load("Playing Objects/Normal/down" + roadType(), typeof(Sprite)) as Sprite;
                }
                else if (i == 4)
                {
                    ConditionManager.instance.conditionImage.sprite = Resources.Load("Playing Objects/Normal/right" + roadType(), typeof(Sprite)) as Sprite;
                }
                else if (i == 5)
                {
                    ConditionManager.instance.conditionImage.sprite = Resources.Load("Playing Objects/roadBlock/fish", typeof(Sprite)) as Sprite;
                }
                else if (i == 6)
                {
                    ConditionManager.instance.conditionImage.sprite = Resources.Load("Playing Objects/Normal/iceDown", typeof(Sprite)) as Sprite;
                }
                else if (i == 7)
                {
                    ConditionManager.instance.conditionImage.sprite = Resources.Load("Playing Objects/roadBlock/stone", typeof(Sprite)) as Sprite;
                }
                else if (i == 8)
                {
                    ConditionManager.instance.conditionImage.sprite = Resources.Load("Playing Objects/Jelly1", typeof(Sprite)) as Sprite;
                }
                else if (i == 9)
                {
                    ConditionManager.instance.conditionImage.sprite = Resources.Load("Playing Objects/roadBlock/monster", typeof(Sprite)) as Sprite;
                }
                number++;
            }
        }
        // Badges sit in one row 44 units apart, centred on x 0: two go to -22 and 22, and four to
        // -66, -22, 22 and 66. With five or more, the positions set by instantiation are left as
        // they are.
        if (Objects.Count == 1)
        {
            (Objects[0] as GameObject).transform.localPosition = new Vector3(0, 1, 1);
        }
        else if (Objects.Count == 2)
        {
            (Objects[0] as GameObject).transform.localPosition = new Vector3(-22, 1, 1);
            (Objects[1] as GameObject).transform.localPosition = new Vector3(22, 1, 1);
        }
        else if (Objects.Count == 3)
        {
            (Objects[0] as GameObject).transform.localPosition = new Vector3(-44, 1, 1);
            (Objects[1] as GameObject).transform.localPosition = new Vector3(0, 1, 1);
            (Objects[2] as GameObject).transform.localPosition = new Vector3(44, 1, 1);
        }
        else if (Objects.Count == 4)
        {
            (Objects[0] as GameObject).transform.localPosition = new Vector3(-66, 1, 1);
            (Objects[1] as GameObject).transform.localPosition = new Vector3(-22, 1, 1);
            (Objects[2] as GameObject).transform.localPosition = new Vector3(22, 1, 1);
            (Objects[3] as GameObject).transform.localPosition = new Vector3(66, 1, 1);
        }
    }

    /// <summary>
    /// Chooses the sprite suffix for road conditions by level band: 1 to 30 gives no suffix, 31 to
    /// 60 gives 2, 61 to 90 gives 3, 91 to 120 gives 4, and any other level none. For example,
    /// level 45 loads up2.
    /// </summary>
    string roadType()
    {
        if (GlobalValue.i_want_level < 31)
        {
            return "";
        }
        else if (GlobalValue.i_want_level > 30 && GlobalValue.i_want_level < 61)
        {
            return "2";
        }
        else if (GlobalValue.i_want_level > 60 && GlobalValue.i_want_level < 91)
        {
            return "3";
        }
        else if (GlobalValue.i_want_level > 90 && GlobalValue.i_want_level < 121)
        {
            return "4";
        }
        return "";
    }

    /// <summary>
    /// Lowers the remaining count for one condition kind and refreshes its badge. The count never
    /// goes below zero. Nothing changes when no badge carries that type, because the decrement
    /// happens only inside a matching badge. For example, passRestrict[7] at 3 becomes 2 and the
    /// stone badge shows 2.
    /// </summary>
    public void updateCondition(int type)
    {
        for (int i = 0; i < Objects.Count; i++)
        {
            if ((Objects[i] as GameObject).gameObject.GetComponent<ConditionManager>().conditionType == type)
            {
                if (LevelStructure.instance.passRestrict[type] > 0)
                    LevelStructure.instance.passRestrict[type] = LevelStructure.instance.passRestrict[type] - 1;
                (Objects[i] as GameObject).gameObject.GetComponent<ConditionManager>().conditionCount.text = LevelStructure.instance.passRestrict[type].ToString();
            }
        }
    }

    /// <summary>
    /// Leaves skill mode: hides the overlay and clears useSkill and every mode flag, whichever
    /// skill raised them.
    /// </summary>
    public void CloseUseSkillBg()
    {
        GameManager.instance.SkillBg.gameObject.SetActive(false);
        useSkill = false;
        changeRoadDirection = false;
        deleteOneLineRoad = false;
        deleteOneRoad = false;
        deleteborderRoad = false;
        deleteSameRoad = false;
    }

    /// <summary>
    /// Marks the game busy while settings are open, then lets SettingManager fill the panel.
    /// </summary>
    public void settingClick()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        GameManager.instance.isBusy = true;
        SettingObject.gameObject.SetActive(true);
        SettingManager.instance.showObject();
    }

    /// <summary>
    /// Returns to the level map through the Load scene, with wantGoScene set to LevelScene first.
    /// LoadScene finishes in a later frame, so the lines after it still run. i_want_level steps
    /// back by one unless it is 0 or already the player's highest level; replaying level 7 with a
    /// maximum of 12 leaves it at 6.
    /// </summary>
    public void closeScene()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        GlobalValue.wantGoScene = "LevelScene";
        SceneManager.LoadScene("Load");
        GlobalValue.isGameOver = false;
        if (GlobalValue.i_want_level != 0 && (GlobalValue.i_want_level != GlobalValue.i_player_max_level))
        {
            GlobalValue.i_want_level -= 1;
        }
    }

    /// <summary>
    /// isReach is raised only when leaving the player's highest level; CommonLevel checks it to
    /// play the footprint animation on that level's cell.
    /// </summary>
    public void clickNextLevel()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        if (GlobalValue.i_want_level == GlobalValue.i_player_max_level)
        {
            GlobalValue.isReach = true;
        }
        GlobalValue.isGameOver = false;
        GlobalValue.isNextLevel = true;
        GlobalValue.wantGoScene = "LevelScene";
        SceneManager.LoadScene("Load");
    }

    /// <summary>
    /// Replaying costs 3 power. With enough power, the reload through Load starts and the 3 are
    /// subtracted with the counter animation; otherwise showType 2 routes the defeat view to the
    /// power screen.
    /// </summary>
    public void clickReset()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        if (GlobalValue.i_powerCount >= 3)
        {
            GlobalValue.isGameOver = false;
            GlobalValue.wantGoScene = "GameScene";
            SceneManager.LoadScene("Load");
            consumePower(3, 1);
        }
        else
        {
            GlobalValue.showType = 2;
            closeStartToPower();
        }
    }

    //關閉結算畫面跳到儲值畫面
    public void closeStartToPower()
    {
        // With showType 2, the defeat view's slide positions move to -900 first, so it exits
        // downward. closeUI then opens the power screen after 0.5 seconds, once the view has left.
        if (GlobalValue.showType == 2)
        {
            UIViewManager.instance.moveViewDownPos(DefeatedView);
        }
        UIViewManager.instance.CloseGamePlayUI(DefeatedView, DefeatedGrayBg);
        StartCoroutine(closeUI());
    }

    IEnumerator closeUI()
    {
        yield return new WaitForSeconds(0.5f);
        if (GlobalValue.showType == 2)
        {
            UIViewManager.instance.PowerClick(2);
        }
    }

    public void showPowerAndCoin()
    {
        PowerAndCoinObject.gameObject.SetActive(true);
        // Text is filled from GlobalValue before the slide-in, so the panel starts at the current
        // totals.
        powerCount.text = GlobalValue.i_powerCount.ToString();
        coinCount.text = GlobalValue.coinCount.ToString();
        UIcoinObject.MoveIn(GUIAnimSystem.eGUIMove.FromUIBottom);
        UIpowerObject.MoveIn(GUIAnimSystem.eGUIMove.FromUIBottom);
    }

    public void deletePowerAndCoin()
    {
        UIcoinObject.MoveOut(GUIAnimSystem.eGUIMove.FromUIBottom);
        UIpowerObject.MoveOut(GUIAnimSystem.eGUIMove.FromUIBottom);
        // The panel is deactivated 0.5 seconds later so the slide-out can play first.
        StartCoroutine(closePowerAndCoin());
    }

    IEnumerator closePowerAndCoin()
    {
        yield return new WaitForSeconds(0.5f);
        PowerAndCoinObject.gameObject.SetActive(false);
    }

    //顯示結算畫面
    public void showDefeate()
    {
        // Hides the gameplay HUD, then shows the wallet and the defeat panel.
        GameManager.instance.moveOutUI();
        showPowerAndCoin();
        DefeateAnim();
    }

    public void DefeateAnim()
    {
        DefeatedObject.gameObject.SetActive(true);
        // IsSound 0 mutes the panel's AudioSource and 1 unmutes it. A missing key reads as 0, and
        // any other value leaves the mute setting as it was.
        if (PlayerPrefs.GetInt("IsSound") == 0)
        {
            DefeatedObject.GetComponent<AudioSource>().mute = true;
        }
        else if (PlayerPrefs.GetInt("IsSound") == 1)
        {
            DefeatedObject.GetComponent<AudioSource>().mute = false;
        }
        DefeatedView.MoveIn(GUIAnimSystem.eGUIMove.FromUIBottom);
        DefeatedGrayBg.Anim_In_Fade();
    }

    public void returnDefateAnim()
    {
        // Brings the defeat panel back without moving the gameplay HUD out again, unlike
        // showDefeate.
        showPowerAndCoin();
        DefeateAnim();
    }

    public void closeDefeateAnim()
    {
        // Slides the defeat panel out; after 0.8 seconds closeDefeatedObject hides it and opens
        // store view 1.
        UIViewManager.instance.CloseGamePlayUI(DefeatedView, DefeatedGrayBg);
        StartCoroutine(closeDefeatedObject());
    }

    IEnumerator closeDefeatedObject()
    {
        yield return new WaitForSeconds(0.8f);
        DefeatedObject.gameObject.SetActive(false);
        UIViewManager.instance.StoreClick(1);
    }

    public void closeDefeate()
    {
        // Returns to play at once, with no animation: restores the HUD and hides the defeat panel
        // and wallet.
        GameManager.instance.moveInUI();
        DefeatedObject.gameObject.SetActive(false);
        PowerAndCoinObject.gameObject.SetActive(false);
    }

    public void getMoreSteps()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        GameManager.instance.isBusy = false;
        // Six coins buy a continue. The move count is set to 5, not added, and the bar jumps
        // straight to 5 over the starting count, for example 0.25 for a 20-move level. Without
        // enough coins the defeat panel closes and the store opens. isBusy is cleared in both
        // cases.
        if (GlobalValue.coinCount >= 6)
        {
            closeDefeate();
            LevelStructure.instance.levelRounds = 5;
            instance.moveCounts.text = LevelStructure.instance.levelRounds.ToString();
            stepProgress.fillAmount = (float)LevelStructure.instance.levelRounds / (float)GlobalValue.saveNowLevelStep;
            stepProgress.material.SetFloat("_Fill", stepProgress.fillAmount);
            GlobalValue.isGameOver = false;
            consumeCoin(6, 1);
        }
        else
        {
            closeDefeateAnim();
        }
    }

    public void consumePower(int count, int symbol)
    {
        powerValue = GlobalValue.i_powerCount;
        changePower = count;
        // symbol 1 subtracts count and any other value adds it. The global total and the
        // PlayerPrefs key powerCount change immediately. The on-screen number catches up only
        // through the coroutine, which waits before its first change and so counts from the
        // powerValue snapshot.
        if (symbol == 1)
        {
            StartCoroutine(subPowerCountAnim());
            GlobalValue.i_powerCount = GlobalValue.i_powerCount - changePower;
        }
        else
        {
            StartCoroutine(addPowerCountAnim());
            GlobalValue.i_powerCount = GlobalValue.i_powerCount + changePower;
        }
        PlayerPrefs.SetInt("powerCount", GlobalValue.i_powerCount);
    }

    public void consumeCoin(int count, int symbol)
    {
        // Same scheme as consumePower for coins, saved under coinCount.
        coinValue = GlobalValue.coinCount;
        changeCoin = count;
        if (symbol == 1)
        {
            StartCoroutine(subCoinCountAnim());
            GlobalValue.coinCount = GlobalValue.coinCount - changeCoin;
        }
        else
        {
            StartCoroutine(addCoinCountAnim());
            GlobalValue.coinCount = GlobalValue.coinCount + changeCoin;
        }
        PlayerPrefs.SetInt("coinCount", GlobalValue.coinCount);
    }

    /// <summary>
    /// Counts the power text down from the snapshot, one per 0.2 seconds: 10 power spending 3 shows
    /// 9, 8 and 7 over 0.6 seconds. The text is enlarged to 1.3 while counting and reset to 1 at
    /// the end; with changePower 0, only the reset happens.
    /// </summary>
    IEnumerator subPowerCountAnim()
    {
        for (int i = 1; i <= changePower; i++)
        {
            yield return new WaitForSeconds(0.2f);
            powerCount.text = (powerValue - i).ToString();
            powerCount.transform.localScale = new Vector3(1.3f, 1.3f, 1);
        }
        powerCount.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Counts up the same way, twice as fast at 0.1 seconds per step.
    /// </summary>
    IEnumerator addPowerCountAnim()
    {
        for (int i = 1; i <= changePower; i++)
        {
            yield return new WaitForSeconds(0.1f);
            powerCount.text = (powerValue + i).ToString();
            powerCount.transform.localScale = new Vector3(1.3f, 1.3f, 1);
        }
        powerCount.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Coin version of subPowerCountAnim, reading coinValue and changeCoin.
    /// </summary>
    IEnumerator subCoinCountAnim()
    {
        for (int i = 1; i <= changeCoin; i++)
        {
            yield return new WaitForSeconds(0.2f);
            coinCount.text = (coinValue - i).ToString();
            coinCount.transform.localScale = new Vector3(1.3f, 1.3f, 1);
        }
        coinCount.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Coin version of addPowerCountAnim.
    /// </summary>
    IEnumerator addCoinCountAnim()
    {
        for (int i = 1; i <= changeCoin; i++)
        {
            yield return new WaitForSeconds(0.1f);
            coinCount.text = (coinValue + i).ToString();
            coinCount.transform.localScale = new Vector3(1.3f, 1.3f, 1);
        }
        coinCount.transform.localScale = new Vector3(1, 1, 1);
    }

    //取得星星及進度
    public void GetScoreStarProcess(int nowScore)
    {
        // The first star threshold fills 75% of the bar and the gap to the second fills the last
        // 25%. Clearing a star's material switches it to the default UI material, and
        // i_current_grade records the grade. With thresholds 1000 and 2000, a score of 500 gives
        // 0.375 and grade 1, 1500 gives 0.875 and grade 2, and 2000 or more gives a full bar and
        // grade 3.
        if (nowScore < LevelStructure.instance.LevelStarScore[0])
        {
            //進度色塊
            stars[0].material = null;
            GlobalValue.i_current_grade = 1;
            process.fillAmount = ((float)nowScore / (float)LevelStructure.instance.LevelStarScore[0]) * 0.75f;
        }
        else if (nowScore >= LevelStructure.instance.LevelStarScore[0] && LevelStructure.instance.LevelStarScore[1] > nowScore)
        {
            //進度色塊
            stars[0].material = null;
            stars[1].material = null;
            GlobalValue.i_current_grade = 2;
            process.fillAmount = (((float)nowScore - (float)LevelStructure.instance.LevelStarScore[0]) / ((float)LevelStructure.instance.LevelStarScore[1] - (float)LevelStructure.instance.LevelStarScore[0])) * 0.25f + 0.75f;
        }
        else
        {
            //進度色塊
            stars[0].material = null;
            stars[1].material = null;
            stars[2].material = null;
            GlobalValue.i_current_grade = 3;
            process.fillAmount = 1;
        }
    }

    /// <summary>
    /// Skill buttons 1 to 5 share one flow, using the skillCount index one below the button number.
    /// With charges left, it shows the overlay with the localized explanation, raises useSkill with
    /// this skill's mode flag and may lift the tutorial guide; no charge is spent here. Without
    /// charges, it shows the wallet and the buy dialog for this skill.
    /// </summary>
    public void Skill1()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        if (GlobalValue.skillCount[0] > 0)
        {
            GameManager.instance.SkillBg.gameObject.SetActive(true);
            GameManager.instance.skillExplain.text = LocalizationService.Instance.GetTextByKeyWithLocalize("skill1", LocalizationService.Instance.Localization);
            useSkill = true;
            deleteOneRoad = true;
            removeSkillGuide(0);
        }
        else
        {
            showPowerAndCoin();
            buySkill(1);
        }
    }

    public void Skill2()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        if (GlobalValue.skillCount[1] > 0)
        {
            GameManager.instance.SkillBg.gameObject.SetActive(true);
            GameManager.instance.skillExplain.text = LocalizationService.Instance.GetTextByKeyWithLocalize("skill2", LocalizationService.Instance.Localization);
            useSkill = true;
            deleteSameRoad = true;
            removeSkillGuide(1);
        }
        else
        {
            showPowerAndCoin();
            buySkill(2);
        }
    }

    public void Skill3()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        if (GlobalValue.skillCount[2] > 0)
        {
            GameManager.instance.SkillBg.gameObject.SetActive(true);
            GameManager.instance.skillExplain.text = LocalizationService.Instance.GetTextByKeyWithLocalize("skill3", LocalizationService.Instance.Localization);
            useSkill = true;
            changeRoadDirection = true;
            removeSkillGuide(2);
        }
        else
        {
            showPowerAndCoin();
            buySkill(3);
        }
    }

    public void Skill4()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        if (GlobalValue.skillCount[3] > 0)
        {
            GameManager.instance.SkillBg.gameObject.SetActive(true);
            GameManager.instance.skillExplain.text = LocalizationService.Instance.GetTextByKeyWithLocalize("skill4", LocalizationService.Instance.Localization);
            useSkill = true;
            deleteOneLineRoad = true;
            removeSkillGuide(3);
        }
        else
        {
            showPowerAndCoin();
            buySkill(4);
        }
    }

    public void Skill5()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        if (GlobalValue.skillCount[4] > 0)
        {
            GameManager.instance.SkillBg.gameObject.SetActive(true);
            GameManager.instance.skillExplain.text = LocalizationService.Instance.GetTextByKeyWithLocalize("skill5", LocalizationService.Instance.Localization);
            useSkill = true;
            deleteborderRoad = true;
            removeSkillGuide(4);
        }
        else
        {
            showPowerAndCoin();
            buySkill(5);
        }
    }

    public void buySkill(int type)
    {
        // chooseSkillType keeps the 1-based skill number for the purchase; the game stays marked
        // busy while the dialog is open.
        GlobalValue.chooseSkillType = type;
        buySkillObject.gameObject.SetActive(true);
        BuySkillManager.instance.showObject(type);
        GameManager.instance.isBusy = true;
    }

    //第3、6、9、20、30關教導後，把道具黑幕取消
    void removeSkillGuide(int skillType)
    {
        if (GlobalValue.i_want_level == 3 || GlobalValue.i_want_level == 6 || GlobalValue.i_want_level == 9 || GlobalValue.i_want_level == 20 || GlobalValue.i_want_level == 30)
        {
            // Acts only on the first use of a still-locked skill while a guide is present. The
            // unlock is saved under skillLock plus the 1-based number, so index 0 becomes
            // skillLock1, and the first guide child is destroyed.
            if (GlobalValue.skillLock[skillType] == 0 && GameManager.instance.guideObject.transform.childCount > 0)
            {
                PlayerPrefs.SetInt("skillLock" + (skillType + 1), 1);
                GlobalValue.skillLock[skillType] = 1;
                Destroy(GameManager.instance.guideObject.transform.GetChild(0).gameObject);
            }
        }
    }

}
