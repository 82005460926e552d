/*
 * Sets up one level cell on the level map and starts that level when tapped. Start reads the saved
 * grade for the level. It unlocks cells with a nonzero grade up to the player's highest level,
 * plus the one right after it; all other cells stay gray and ignore clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class CommonLevel : MonoBehaviour
{
    AsyncOperation async;
    public int Level;
    public GameObject FootPrint;
    public Image star;
    public Button LevelBtn;
    public Text LevelText;
    public LevelStatus levelstatus;
    public Image[] Foot;

    /// <summary>
    /// Cleared in Start only for playable cells; OnClickLevel does nothing while it is set.
    /// </summary>
    bool ui_lock = true;

    void Start()
    {
        LevelText.text = Level.ToString();
        LevelBtn.image.sprite = Resources.Load("UI/LevelCellGray", typeof(Sprite)) as Sprite;
        star.gameObject.SetActive(false);
        LevelText.color = Color.gray;
        if (GlobalValue.levelgrade.Count > 0)
        {
            // levelgrade is indexed from 0, so level 5 reads entry 4; with an empty list every
            // cell is treated as non.
            levelstatus = (LevelStatus)GlobalValue.levelgrade[Level - 1];
        }
        else
        {
            levelstatus = LevelStatus.non;
        }
        if (levelstatus != 0 && Level <= GlobalValue.i_player_max_level)
        {
            ui_lock = false;
            LevelBtn.image.sprite = Resources.Load("UI/LevelCell", typeof(Sprite)) as Sprite;
            LevelText.color = new Color32(251, 176, 59, 255);
            // On return from the player's highest level, that cell's footprints appear one by one;
            // otherwise they all show at once.
            if (GlobalValue.isReach && GlobalValue.i_player_max_level == Level)
            {
                StartCoroutine(FootMove());
            }
            else
            {
                for (int i = 0; i < Foot.Length; i++)
                {
                    Foot[i].material = null;
                }
            }
            star.gameObject.SetActive(true);
            int starSprite = 0;
            // grade1 shows star1, grade2 shows star2, and any other nonzero status shows star3.
            if (levelstatus.ToString() == "grade1")
            {
                starSprite = 1;
            }
            else if (levelstatus.ToString() == "grade2")
            {
                starSprite = 2;
            }
            else
            {
                starSprite = 3;
            }
            star.sprite = Resources.Load("UI/star" + starSprite, typeof(Sprite)) as Sprite;
        }
        else if (Level == GlobalValue.i_player_max_level + 1)
        {
            // The cell right after the highest level becomes clickable and shows its star image
            // with the default sprite.
            ui_lock = false;
            LevelText.color = new Color32(251, 176, 59, 255);
            LevelBtn.image.sprite = Resources.Load("UI/LevelCell", typeof(Sprite)) as Sprite;
            LevelBtn.image.color = Color.white;
            star.gameObject.SetActive(true);
        }
    }

    IEnumerator FootMove()
    {
        // Clears one footprint's material every 0.5 seconds.
        for (int i = 0; i < Foot.Length; i++)
        {
            Foot[i].material = null;
            yield return new WaitForSeconds(0.5f);
        }
    }

    void Update()
    {

    }

    public void OnClickLevel()
    {
        if (!ui_lock)
        {
            // Levels 90 and above open a waiting screen instead of the level setup.
            if (Level > 89)
            {
                StartUI.instance.WaitingUI.gameObject.SetActive(true);
                LevelGameManager.instance.canSlide = false;
                WaitingManager.instance.showObject(1);
            }
            else
            {
                SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
                StartUI.instance.showGamePlayUI();
                GlobalValue.i_want_level = Level;
                StartLevelManager.instance.showCondition();
                StartLevelManager.instance.LevelData();
            }
        }
    }
}
