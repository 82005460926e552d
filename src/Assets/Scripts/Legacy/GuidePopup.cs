/*
 * While pressed it sets touchIsSwallowed so pieces ignore the tap; releasing during guide steps 3
 * to 5 advances the stored "Guide" step and shows the next view.
 */
using UnityEngine;

public class GuidePopup : MonoBehaviour {
	
	// Use this for initialization
	void  Start () {
	}
	
	// Update is called once per frame
	void  Update () {
		
	}
	
	internal void OnMouseDown ()
	{
		GameManager.instance.touchIsSwallowed = true;
	}
	void OnMouseUp() {
		GameManager.instance.touchIsSwallowed = false;
		if(GlobalValue.newPlayGuide==3||GlobalValue.newPlayGuide==4||GlobalValue.newPlayGuide==5)
		{
			GameManager.instance.removeGuideView();
			PlayerPrefs.SetInt("Guide", PlayerPrefs.GetInt("Guide")+1);
			GlobalValue.newPlayGuide = PlayerPrefs.GetInt("Guide");
			GameManager.instance.showGuideView();
		}
	}
}
