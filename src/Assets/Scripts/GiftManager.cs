/*
 * Runs a choose-one-of-three gift panel. showObject slides it in, chooseClick centres the picked
 * button, and AnimationEnd switches to the reward view and rolls a random reward in getGift.
 * getToolIndex and getCount carry that roll to getGiftAnim. getGiftAnim sets the next gift time,
 * pays out through saveCount and plays a fly-up, whose end in ShowEnd closes the panel through
 * closeClick and closeSetting.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class GiftManager : MonoBehaviour
{

	public static GiftManager instance;
	public GameObject GetGiftObject;
	public GameObject ChooseGiftObject;

	public GAui GiftUI;
	public GAui GiftBg;
	/// <summary>
	/// Blocks repeat closes until closeSetting finishes.
	/// </summary>
	private bool isClose;

	public GAui[] chooseBtn;
	public GameObject[] awardList;
	public GameObject GiftObject;

	public Text CountText;
	private int getToolIndex;
	private int getCount;
	private GameObject temp;

	public GameObject animationObject;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void Awake ()
	{
		instance = this;
	}

	public void showObject ()
	{
		GiftUI.MoveIn (GUIAnimSystem.eGUIMove.Self);
		GiftBg.Anim_In_Fade ();

		chooseBtn [0].Anim_In_Fade ();
		chooseBtn [1].Anim_In_Fade ();
		chooseBtn [2].Anim_In_Fade ();

		// chooseClick moves one button to the centre, so the three-slot layout is restored on each
		// show.
		chooseBtn [0].transform.localPosition = new Vector3 (-147f, -41f, 0f);
		chooseBtn [1].transform.localPosition = new Vector3 (0f, -41f, 0f);
		chooseBtn [2].transform.localPosition = new Vector3 (147f, -41f, 0f);

		GetGiftObject.SetActive (false);
		ChooseGiftObject.SetActive (true);
	}

	public void closeClick ()
	{
		if (!isClose) {
			isClose = true;
			GiftUI.MoveOut (GUIAnimSystem.eGUIMove.Self);
			GiftBg.Anim_Out_Fade ();
			StartCoroutine (closeSetting ());
		}
	}

	IEnumerator closeSetting ()
	{
		// Lets the out animation play before the object is deactivated; LevelGameManager is only
		// touched when no GameManager exists.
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

	public void chooseClick (int type)
	{
		// Type 2 is already in the centre, so AnimationEnd runs at once. Type 1 moves the left
		// button to the centre and any other value moves the right one, and iTween calls
		// AnimationEnd when that move ends.
		if (type == 1) {
			Hashtable ht = new Hashtable ();
			ht.Add ("time", 0.5f);
			ht.Add ("easeType", iTween.EaseType.easeOutBounce);
			ht.Add ("islocal", true);
			ht.Add ("position", new Vector3 (0, -41));
			ht.Add ("oncomplete", "AnimationEnd");
			ht.Add ("oncompleteparams", this.gameObject);
			ht.Add ("oncompletetarget", this.gameObject);
			iTween.MoveTo (chooseBtn [0].gameObject, ht);
			chooseBtn [1].Anim_Out_Fade ();
			chooseBtn [2].Anim_Out_Fade ();
		} else if (type == 2) {
			chooseBtn [0].Anim_Out_Fade ();
			chooseBtn [2].Anim_Out_Fade ();
			AnimationEnd (this.gameObject);
		} else {
			Hashtable ht = new Hashtable ();
			ht.Add ("time", 0.5f);
			ht.Add ("easeType", iTween.EaseType.easeOutBounce);
			ht.Add ("islocal", true);
			ht.Add ("position", new Vector3 (0, -41));
			ht.Add ("oncomplete", "AnimationEnd");
			ht.Add ("oncompleteparams", this.gameObject);
			ht.Add ("oncompletetarget", this.gameObject);
			iTween.MoveTo (chooseBtn [2].gameObject, ht);
			chooseBtn [0].Anim_Out_Fade ();
			chooseBtn [1].Anim_Out_Fade ();
		}
	}

	public void AnimationEnd (GameObject obj)
	{
		ChooseGiftObject.SetActive (false);
		GetGiftObject.SetActive (true);
		getGift ();
	}

	private void getGift ()
	{
		// Destroy is deferred to the end of the frame, so indexing by childCount stays valid while
		// the old reward is cleared.
		for (int i = 0; i < GiftObject.transform.childCount; i++) {
			GameObject.Destroy (GiftObject.transform.GetChild (i).gameObject);
		}
		int skillCount = 7;
		// The pool size is 2 plus the index of the first skillLock entry equal to 0, or 7 if none
		// of the five is; e.g. skillLock[0]=1 and skillLock[1]=0 give 3, so getToolIndex is 0, 1
		// or 2.
		for (int i = 0; i < 5; i++) {
			if (GlobalValue.skillLock [i] == 0) {
				skillCount = 2 + i;
				break;
			}
		}
		getToolIndex = UnityEngine.Random.Range (0, skillCount);

		temp = GameObject.Instantiate (awardList [getToolIndex]);
		temp.transform.SetParent (GiftObject.transform, false);
		temp.transform.localPosition = new Vector3 (0f, 0f, 0f);

		// The integer Range excludes its maximum, so indices 0 and 1 give 2 to 5 units.
		if (getToolIndex < 2) {
			getCount = UnityEngine.Random.Range (2, 6);
		} else {
			getCount = 1;
		}
		CountText.text = getCount.ToString ();
	}

	private void saveCount (int count)
	{
		// Index 0 pays coins and index 1 pays power. Higher indices add to a stored skill count;
		// e.g. getToolIndex 3 adds to key skillCount2 and refreshes GlobalValue.skillCount[1].
		if (getToolIndex == 0) {
			StartUI.instance.CoinCountAnimation (count, 2);
		} else if (getToolIndex == 1) {
			StartUI.instance.PowerCountAnimation (count, 2);
		} else {
			PlayerPrefs.SetInt ("skillCount" + (getToolIndex - 1).ToString (), count + PlayerPrefs.GetInt ("skillCount" + (getToolIndex - 1).ToString ()));
			GlobalValue.skillCount [getToolIndex - 2] = PlayerPrefs.GetInt ("skillCount" + (getToolIndex - 1).ToString ());
		}
	}

	public void getGiftClick (int i)
	{
		if (i == 1) {
			getGiftAnim (1);
		} else if (i == 2) {
			ADSController.Instance.ShowVideoAds (ADSController.AdsType.GIFT);
		}
	}

	public void getGiftAnim (int i)
	{
		// Local-time seconds since 1970 plus i_Gift_CD give the next allowed gift time, which is
		// persisted as a string.
		System.DateTime epoch = System.TimeZone.CurrentTimeZone.ToLocalTime (new System.DateTime (1970, 1, 1, 0, 0, 0, 0));
		System.DateTime networkTime = System.DateTime.Now;
		long miliTime = (long)Math.Round ((networkTime - epoch).TotalMilliseconds, MidpointRounding.AwayFromZero);
		GlobalValue.i_Gift_time = miliTime / 1000 + GlobalValue.i_Gift_CD;
		PlayerPrefs.SetString ("GiftTime", GlobalValue.i_Gift_time.ToString ());

		// i scales both the saved amount and the shown amount; getGiftClick(1) passes 1.
		saveCount (getCount * i);
		CountText.gameObject.SetActive (true);
		CountText.text = "+" + (getCount * i).ToString ();

		showGetGiftAnimation ();
	}

	void showGetGiftAnimation ()
	{
		Hashtable ht = new Hashtable ();
		ht.Add ("time", 0.5f);
		ht.Add ("easeType", iTween.EaseType.easeOutQuart);
		ht.Add ("islocal", true);
		ht.Add ("position", new Vector3 (0, 150f));
		ht.Add ("oncomplete", "ShowEnd");
		ht.Add ("oncompleteparams", animationObject);
		ht.Add ("oncompletetarget", this.gameObject);
		iTween.MoveTo (animationObject, ht);
		iTween.ScaleTo (animationObject, new Vector3 (2f, 2f, 0f), 0.5f);
	}

	public void ShowEnd (GameObject obj)
	{
		animationObject.SetActive (false);
		closeClick ();
	}
}
