/*
 * Shows the game's own ad panel instead of a rewarded video. ShowVideoAds creates the panel and
 * records the reward kind, and Update checks the panel every frame. Once the panel is deactivated,
 * Update destroys it and grants that reward.
 */
using UnityEngine;

//激励视频：没有广告平台，播放游戏自己的广告面板，面板关闭后发奖励
public class ADSController : MonoBehaviour {

	public enum AdsType { POWER = 1, COIN = 2, GIFT = 3 }

	public static ADSController s_instance;

	public GameObject AdsPanel;

	private GameObject panel;
	private AdsType showType;

	public static ADSController Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<ADSController>();
			}
			return s_instance;
		}
	}

	void Awake () {
		DontDestroyOnLoad (this);
	}

	public void ShowVideoAds (int type) {
		ShowVideoAds ((AdsType)type);
	}

	public void ShowVideoAds (AdsType type) {
		showType = type;
		panel = Instantiate (AdsPanel);
	}

	void Update () {
		if (panel && !panel.activeSelf) {
			Destroy (panel);
			panel = null;
			if (showType == AdsType.POWER) {
				PowerManager.instance.GetPowerReturn ();
			} else if (showType == AdsType.COIN) {
				StoreManager.instance.GetFreeCoinReturn ();
			} else {
				GiftManager.instance.getGiftAnim (2);
			}
		}
	}
}
