/*
 * Persistent helper for store, social and sharing actions, reached through a lazy FindObjectOfType
 * singleton and kept across scenes. The isAmazon flag picks every branch: when false, purchases go
 * to IAPController and leaderboards, achievements and scores to Unity's Social API; when true,
 * purchases only flash comingText, the social buttons open the developer page, and sharing uses
 * Chinese text. Start looks up the NativeShare that the promo and share methods call, so those
 * rely on Start having run. Update quits the app on the Escape key.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class NorvaZoUtils : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance reports scores to this one leaderboard id.
	/// </summary>
	public static string leaderboardID = "YOUR_LEADERBOARD_ID";
	public string PACKAGE_NAME = string.Empty;
	public string APPLE_ID = string.Empty;
    public string APP_NAME = string.Empty;
	public bool isAmazon;
	public static NorvaZoUtils s_instance;
	
 
	public static NorvaZoUtils Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<NorvaZoUtils>();
			}
			
			return s_instance;
		}
	}

	private NativeShare nativeShare;
	
	public GameObject comingText;
	
	/// <summary>
	/// With isAmazon set, the coroutine is first stopped by name so that a repeat tap restarts the
	/// one-second message instead of running a second copy.
	/// </summary>
	public void BuyItemDelegate(string CONSUMABLE_PRODUCT_ID)
	{
		if (!isAmazon)
			IAPController.Instance.Purchase (CONSUMABLE_PRODUCT_ID);
		else 
		{
			StopCoroutine("FadeTextInAndOut");
			
			StartCoroutine("FadeTextInAndOut");
		}
	}


    public void ShowLeaderBoard()
	{
		if (!isAmazon)
			Social.ShowLeaderboardUI();
		
		else
		{
			MoreGame();
		}
	}
	
	public void ShowAchievement()
	{
		if (!isAmazon)
			Social.ShowAchievementsUI();
		
		else
		{
			MoreGame();
		}
	}
	
	/// <summary>
	/// Uses the OpenTimes pref as a call counter: the first two calls only raise it from 0 to 1 to
	/// 2, and from the third call on the promotion shows every time while the counter stays at 2.
	/// </summary>
	public void TestShowPromo()
	{
		int openTimes;
		openTimes = PlayerPrefs.GetInt("OpenTimes",0);
		if (openTimes < 2) {
			PlayerPrefs.SetInt("OpenTimes",( openTimes + 1) );
            Debug.Log("dev  === openTimes < 3");
			return;
		}
		nativeShare.ShowPromotion();
        Debug.Log("dev  === ShowPromotion");
	}

	/// <summary>
	/// Same counter rule as TestShowPromo, without logging; both share the OpenTimes key, so a call
	/// to either one advances it.
	/// </summary>
	public void FetchPromo()
	{
		int openTimes;
		openTimes = PlayerPrefs.GetInt("OpenTimes",0);
		if (openTimes < 2) {
			PlayerPrefs.SetInt("OpenTimes",( openTimes + 1) );
			
			return;
		}
		nativeShare.ShowPromotion();
	}
	
	/// <summary>
	/// Shows comingText by scaling it to one, then hides it a second later by scaling it to zero.
	/// </summary>
	private IEnumerator FadeTextInAndOut()
	{
		comingText.transform.localScale = Vector3.one;
		
		yield return new WaitForSeconds(1);
		
		comingText.transform.localScale = Vector3.zero;
	}
	
	public void Rate()
	{
		if (!isAmazon)
			Application.OpenURL("market://details?id="+PACKAGE_NAME);
		
		else
			Application.OpenURL("https://www.taptap.com/app/YOUR_TAPTAP_APP_ID");
	}
	
	public void MoreGame()
	{
		if (!isAmazon)
			Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_PLAY_DEVELOPER_ID");
		
		else
			Application.OpenURL("https://www.taptap.com/developer/YOUR_TAPTAP_DEVELOPER_ID");
	}


	
	private IEnumerator OpenFacebookPage()
	{
		Application.OpenURL("fb://page/YOUR_FACEBOOK_PAGE_ID");

		yield return new WaitForSeconds(1);
	}
	
	public void OpenNorvaZoFacebookPage()
	{
		StartCoroutine(OpenFacebookPage());
	}


	public void ReportScoreImmediately(long bestscore)
	{
		// The no-op callback is created once, stored statically, and also reused for achievement
		// reports.
		if (reportProgressAction == null)
			reportProgressAction = (bool success) => {
			};
		
		
		if (!isAmazon)
			Social.ReportScore(bestscore, leaderboardID, reportProgressAction);
	}
	
	public void ReportAchievementImmediately(int achieveIndex, double progress)
	{
		if (reportProgressAction == null)
			reportProgressAction = (bool success) => {
			};
		
		// achieveIndex must be a valid index into androidAchievementIds, which is the array used
		// here on every platform.
		if (!isAmazon)
			Social.ReportProgress(androidAchievementIds[achieveIndex], progress, reportProgressAction);
	}
	
	private static System.Action<bool> reportProgressAction;
	
	/// <summary>
	/// Builds the authentication callback once; on success it prints the user name, id and underage
	/// flag, otherwise a failure line.
	/// </summary>
	public void SocialLogin() 
	{
		if (authAction == null)
			authAction = (bool success) => {
				if (success)
				{
					string str = " Username: " + Social.localUser.userName + "\nUser ID: " + Social.localUser.id + "\nIsUnderage: " + Social.localUser.underage;
					print(str);
				}
				else
				{
					print("Authenticate failed! ");
				}
			};
		
		
		if (!isAmazon)
			Social.localUser.Authenticate(authAction);
	}
	
	private static System.Action<bool> authAction;
	private static System.Action<bool> restoreAction;
	
	public string[] androidAchievementIds;
	public string[] iosAchievementIds;
	
	/// <summary>
	/// Picks the message and bundled image path by isAmazon and shares that one photo with the text
	/// through NativeShare.
	/// </summary>
	public void Share()
	{
		int BestScore = PlayerPrefs.GetInt("BestScore");
		string link = string.Empty;
		if (!isAmazon)
			link = "https://play.google.com/store/apps/details?id="+PACKAGE_NAME;
		else
			link = "http://www.amazon.com/gp/mas/dl/android?p="+PACKAGE_NAME;
		
		if (isAmazon)
		{
            string Messengermessage = "还有这样的消除游戏,快来和阿当一同环游世界吧。";
            nativeShare.ShareOnePhotoWithText( Messengermessage, "icons/iTunesArtwork@2x.png");

        }
		else
		{
			string message = "Travel the world with PeiPei.";
            nativeShare.ShareOnePhotoWithText(message, "vg_close.png");
       }
    }

    /// <summary>
    /// Shares a screenshot named APP_NAME plus .png, with text that embeds score as a percentage
    /// and the store link chosen by isAmazon.
    /// </summary>
    public void Share(string score)
    {
        string appLink = string.Empty;

        if (!isAmazon)
            appLink = "https://play.google.com/store/apps/details?id=" + PACKAGE_NAME;
        else
            appLink = "https://www.taptap.com/app/YOUR_TAPTAP_APP_ID";

        if (isAmazon)
        {
            string message = "我正在玩 "+ APP_NAME + "这个烧脑游戏,听说只有0.1%的人可以通关. 我在这里打败了 " + score + "% 的玩家 . 你敢挑战我么? 不服来战! "  + APP_NAME + appLink;
            nativeShare.ShareScreenshotWithText(message, APP_NAME+".png");
        }
        else {
            string message = "Playing " + APP_NAME + ". It is so difficult. I have beaten " + score + "% player . Can you follow my rank? Get " + APP_NAME + " here " + appLink;
            nativeShare.ShareScreenshotWithText(message,APP_NAME + ".png");
        }
        
    }


    void Awake()
	{
		// Keeps this object alive across scene loads so the singleton stays reachable.
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start()
	{
		nativeShare = FindObjectOfType<NativeShare>();
		Application.targetFrameRate = 48;

        if(isAmazon)
        {
            // With isAmazon set, the language is set to Chinese on every start.
            MonoSingleton<LocalizationService>.Instance.Localization = "Chinese";

        }
    }
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			Application.Quit ();
		}
	}

}
