/*
 * Shows an ad panel with an on-screen countdown of 15 seconds. OnEnable resets the count and
 * slides the background in, and Update takes one off the count per second of accumulated frame
 * time, then hides the panel when the count reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsPanelController : MonoBehaviour {

	public Image LoadingImage;
	public Text TimeText;

	private int RemainTime =15;
	private float totalTime;
	public GUIAnim img_BlackBg;

	void Start () {
		TimeText.text = "广告假装播放中还有" + RemainTime.ToString () + "秒结束";
	
	}
	

	void Update () {
		if(RemainTime > 0){

			totalTime += Time.deltaTime;

			if(totalTime >= 1)
			{
				totalTime = 0;
				RemainTime -= 1;
				TimeText.text = "广告假装播放中还有" + RemainTime.ToString () + "秒结束";

				if(RemainTime <= 0){
					this.gameObject.SetActive(false);
				}
			}

		}
	}

	private void OnEnable()
	{
		RemainTime = 15;
		TimeText.text = "广告假装播放中还有" + RemainTime.ToString () + "秒结束";
		img_BlackBg.MoveIn(GUIAnimSystem.eGUIMove.Self);
	}
}
