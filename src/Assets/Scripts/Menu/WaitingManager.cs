/*
 * Drives a waiting panel that animates in on showObject and out on closeClick. It clears
 * GlobalValue.canClose on open, and nothing in this file sets it back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WaitingManager : MonoBehaviour
{
    public static WaitingManager instance;

    public GAui WaitingUI;

    public GAui WaitingBg;

    private bool isClose;

    // Use this for initialization
    void Start ()
    {
    }

    void Awake()
    {
        instance = this;
    }

	// Update is called once per frame
	void Update () {
		
	}

    public void showObject(int type){
		WaitingUI.MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren);
		WaitingBg.Anim_In_Fade();
        GlobalValue.canClose=false;
    }

	public void closeClick(){
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
		// isClose stops overlapping closes during the 0.8 second delay; the click sound still
		// plays each time.
		if(!isClose){
			isClose=true;
			WaitingUI.MoveOut(GUIAnimSystem.eGUIMove.SelfAndChildren);
			WaitingBg.Anim_Out_Fade();
			StartCoroutine(closeSetting());
		}
	}

	IEnumerator closeSetting(){
		yield return new WaitForSeconds(0.8f);
		// Releases whichever manager exists, GameManager first, so play can resume.
		if (GameManager.instance) {
			GameManager.instance.isBusy=false;
		} else if (LevelGameManager.instance) {
			LevelGameManager.instance.canSlide=true;
		}
		this.gameObject.SetActive (false);
		isClose=false;
	}

}
