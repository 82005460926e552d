/*
 * Manages the skill buttons' visibility, their charge display and the unlock animation. On Start
 * it shows the buttons whose GlobalValue.skillLock entry is nonzero, plays an unlock sequence when
 * the chosen level opens a skill that is still locked, and then redraws the counts. The unlock
 * sequence is a chain of iTween callbacks (addSkillAnimation, then ShowEnd, then ShowGuide) that
 * share the button index through skillTag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/*
 * 类名：SkillManager
 * 功能描述：技能管理器
 */
public class SkillManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the instance exists before any Start runs.
    /// </summary>
    public static SkillManager instance;//单例
    public Text[] skillCount;
    public Image[] addSkillImage;
    public Button[] skillBtn;
    /// <summary>
    /// Resting local positions that the buttons move to after the unlock animation, indexed by
    /// skill.
    /// </summary>
    public Vector3[] skillPos;
    /// <summary>
    /// Index of the skill being unlocked, read later by the ShowEnd and ShowGuide callbacks.
    /// </summary>
    private int skillTag;//技能标签

    void Start()
    {
        unlockSkill();//解锁技能
        updateSkillCount();//更新数量技能
    }

    void Awake()
    {
        instance = this;//单例赋值
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 解锁技能
    /// </summary>
    public void unlockSkill()
    {
        for (int i = 0; i < GlobalValue.skillLock.Count; i++)
        {
            if (GlobalValue.skillLock[i] == 0)//试玩关卡技能状态0的技能隐藏，暂时没有开启
            {
                skillBtn[i].gameObject.SetActive(false);//隐藏
            }
            else
            {
                skillBtn[i].gameObject.SetActive(true);//按钮都打开
            }
        }


        // Level 3 opens skill 0, 6 opens 1, 9 opens 2, 20 opens 3 and 30 opens 4, each only while
        // that skill's lock entry is still 0; at most one of these plays.
        if (GlobalValue.i_want_level == 3 && GlobalValue.skillLock[0] == 0)
        {
            addSkillAnimation(0);
        }
        else if (GlobalValue.i_want_level == 6 && GlobalValue.skillLock[1] == 0)
        {
            addSkillAnimation(1);
        }
        else if (GlobalValue.i_want_level == 9 && GlobalValue.skillLock[2] == 0)
        {
            addSkillAnimation(2);
        }
        else if (GlobalValue.i_want_level == 20 && GlobalValue.skillLock[3] == 0)
        {
            addSkillAnimation(3);
        }
        else if (GlobalValue.i_want_level == 30 && GlobalValue.skillLock[4] == 0)
        {
            addSkillAnimation(4);
        }
        else//没有开启技能，按钮显示
        {
            // With no unlock to play, the visibility from the first loop is applied again.
            for (int i = 0; i < GlobalValue.skillLock.Count; i++)
            {
                if (GlobalValue.skillLock[i] == 1)
                {
                    skillBtn[i].gameObject.SetActive(true);//按钮都打开
                }
                else
                {
                    skillBtn[i].gameObject.SetActive(false);//隐藏
                }
            }
        }
    }
    /// <summary>
    /// 技能开启动画
    /// </summary>
    /// <param name="i"></param>
    private void addSkillAnimation(int i)
    {
        GameManager.instance.gameRoadFadeOut.gameObject.SetActive(false);//游戏层动画是激活的时候游戏会失败
        skillBtn[i].gameObject.SetActive(true);
        // The button starts at the world origin and grows to double scale over 0.5s, after which
        // ShowEnd runs.
        skillBtn[i].transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        skillTag = i;
        Hashtable hash = new Hashtable();
        hash.Add("time", 0.5f);
        hash.Add("easeType", iTween.EaseType.easeOutQuart);
        hash.Add("islocal", true);
        hash.Add("scale", new Vector3(2, 2));
        hash.Add("oncomplete", "ShowEnd");
        hash.Add("oncompleteparams", skillBtn[skillTag].gameObject);
        hash.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(skillBtn[skillTag].gameObject, hash);
    }
    /// <summary>
    /// 开启动画结束
    /// </summary>
    /// <param name="obj"></param>
    private void ShowEnd(GameObject obj)
    {
        // The button shrinks back while moving to its skillPos; the road layer is switched back on
        // at once, not when the move ends.
        iTween.ScaleTo(obj, new Vector3(1,1,0), 0.5f);//缩小的变大
        Hashtable hash = new Hashtable();//组合动画
        hash.Add("time", 0.5f);
        hash.Add("easeType", iTween.EaseType.easeOutQuart);
        hash.Add("islocal", true);
        hash.Add("position", skillPos[skillTag]);
        hash.Add("oncomplete", "ShowGuide");//添加动画完成后的显示新手引导
        hash.Add("oncompleteparams", skillBtn[skillTag].gameObject);
        hash.Add("oncompletetarget", gameObject);
        iTween.MoveTo(obj, hash);
        GameManager.instance.gameRoadFadeOut.gameObject.SetActive(true);//游戏层动画结束
    }

    private void ShowGuide()
    {
        // The guide prefab is chosen by skillTag and placed under guideObject at unit scale.
        GameObject obj = Instantiate(GameManager.instance.skillGuideView[skillTag], Vector3.zero, Quaternion.identity);
        obj.transform.SetParent(GameManager.instance.guideObject.transform, false);
        obj.transform.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// 更新数量来决定加号
    /// </summary>
    public void updateSkillCount()
    {
        // A zero count shows the plus image and hides the number; any other count shows the
        // number. The UI arrays need at least as many entries as GlobalValue.skillCount.
        for (int i = 0; i < GlobalValue.skillCount.Count; i++)
        {
            //如果技能的数量为0的时候就显示图标+
            if (GlobalValue.skillCount[i] == 0)
            {
                addSkillImage[i].gameObject.SetActive(true);//首先按钮显示的时候，技能数量为0的时候不可以使用按钮，调用加号，数量隐藏
                skillCount[i].gameObject.SetActive(false);
            }
            else
            {
                skillCount[i].gameObject.SetActive(true);//否则显示数量，有技能就可以使用技能，加号隐藏
                skillCount[i].text = GlobalValue.skillCount[i].ToString();
                addSkillImage[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 按钮是否可以被点击
    /// </summary>
    /// <param name="click"></param>
    public void skillBtnCanClick(bool click)
    {
        // Only buttons at indices covered by GlobalValue.skillCount are changed.
        for (int i = 0; i < GlobalValue.skillCount.Count; i++)
        {
            skillBtn[i].GetComponent<Button>().interactable = click;//点击事件是否激活传入进来
        }
    }
}
