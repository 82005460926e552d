/*
 * Drives the level-pass screen. Start fills the level label from localization key 10005 and sets
 * the guide button state. showObject hides the star lights, animates the panels in and reveals one
 * star every 0.5 s up to i_current_grade. After 2 s, showLight swaps those stars for the single
 * light image of that grade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class PassManager : MonoBehaviour {

    public static PassManager instance;
	public GAui SettingUI;
	public GAui SettingBg;
	public GAui btnObject;
	public GAui[] Stars;
	public Text LevelText;
	public Image[] starLight;

	public Button nextBtn;
	public Button returnBtn;
	public Button ShareBtn;
	
	void Awake () {

        instance = this;
	
	}
	void Start () {

        LevelText.text=MonoSingleton<LocalizationService>.Instance.GetTextByKey("10005", GlobalValue.i_want_level.ToString());
        GuideBtn();
	}
	void Update () {
	
	}
	
	/// <summary>
	/// Animations stop and all three buttons are re-enabled first, so each call starts neutral;
	/// guide step 2 then highlights next and step 7 highlights return, locking the other buttons.
	/// </summary>
	public void GuideBtn()
    {
        nextBtn.gameObject.GetComponent<Animation>().Stop();
        returnBtn.gameObject.GetComponent<Animation>().Stop();
        returnBtn.GetComponent<Button>().interactable = true;
        nextBtn.GetComponent<Button>().interactable = true;
        ShareBtn.GetComponent<Button>().interactable = true;

        if (GlobalValue.newPlayGuide==2)
        {
            nextBtn.gameObject.GetComponent<Animation>().Play();
            returnBtn.GetComponent<Button>().interactable = false;
            ShareBtn.GetComponent<Button>().interactable = false;
        }
         else if (GlobalValue.newPlayGuide==7)
        {
            returnBtn.gameObject.GetComponent<Animation>().Play();
            nextBtn.GetComponent<Button>().interactable = false;
            ShareBtn.GetComponent<Button>().interactable = false;
        }
	}

	public void showObject()
    {
	Debug.Log("SetpNumber + "+AIPlay.instance.stepNumber);

	// Assumes starLight holds at least three images.
	for(int i=0;i<3;i++)
	{
		starLight[i].gameObject.SetActive(false);
	}
	SettingUI.MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren);
	SettingBg.Anim_In_Fade();
	btnObject.MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren);
	StartCoroutine(NextStarAnim());
	Invoke("showLight",2.0f);
	
	}
	IEnumerator NextStarAnim()
    {
        // Grade 3 reveals stars at 0.5, 1.0 and 1.5 s, all before showLight at 2.0 s.
        for (int i = 0; i < GlobalValue.i_current_grade; i++)
        {
            yield return new WaitForSeconds(0.5f);
            Stars[i].MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren);
        }
	}

	void showLight()
    {
        // Expects a grade of at least 1: grade 2 lights starLight[1] and hides Stars[0] and
        // Stars[1].
        starLight[GlobalValue.i_current_grade-1].gameObject.SetActive(true);
        for (int i = 0; i < GlobalValue.i_current_grade; i++)
        {
            Stars[i].gameObject.SetActive(false);

        }
	}
	
	IEnumerator starAnim(int i)
    {
        yield return new WaitForSeconds(0.5f);
        Stars[i].MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren);
    }

    public void share()
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        NorvaZoUtils.Instance.Share();
    }
}
