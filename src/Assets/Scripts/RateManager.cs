/*
 * Shows a five-star rating panel that greys the stars above the chosen one. On confirm, it records
 * a rating and calls the rate helper only for three stars or more.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RateManager : MonoBehaviour
{
	public static RateManager instance;
	public Button[] Grade;
	int starCount;
	public GameObject rate_Object;
	public Button Close_btn;

	public Material grayShader;
	private bool isClose;

	public GAui RateUI;
	public GAui RateBg;
    
	void Awake ()
	{
		instance = this;
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void showObject ()
	{
		RateUI.MoveIn (GUIAnimSystem.eGUIMove.Self);
		RateBg.Anim_In_Fade ();
		// Opening resets to five full-colour stars; Grade needs at least five buttons.
		starCount = 5;
		for (int i = 0; i < 5; i++) {
			Grade [i].GetComponent<Image> ().material = null;
		}
	}

	public void closeClick ()
	{
		if (!isClose) {
			isClose = true;
			RateUI.MoveOut (GUIAnimSystem.eGUIMove.Self);
			RateBg.Anim_Out_Fade ();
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

	public void starClick (int star)
	{
		starCount = star;
		// Greys all five stars, then restores the first star ones; e.g. 3 leaves stars 4 and 5
		// grey.
		for (int i = 0; i < 5; i++) {
			Grade [i].GetComponent<Image> ().material = grayShader;
		}
		for (int i = 0; i < star; i++) {
			Grade [i].GetComponent<Image> ().material = null;
		}
	}

	public void rateClick ()
	{
		// Below three stars, only the close runs.
		if (starCount >= 3) {
			PlayerPrefs.SetInt ("isRate", 1);
			SettingManager.instance.updateRateBtn ();
			NorvaZoUtils.Instance.Rate ();
		}
		closeClick ();
	}
}
