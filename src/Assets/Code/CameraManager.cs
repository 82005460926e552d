/*
 * Picks the CanvasScaler match mode on this object by comparing the screen shape with a 640×960
 * reference.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

	void Start () {
		float defaultWidth = 640.0f;
		float defaultHeight = 960.0f;

		float nowWidth = 0.0f;
		float nowHeight = 0.0f;


		float delta = 0.0f;

		nowWidth = Screen.width;
		nowHeight = Screen.height;
			
		float nowAspectRatio = defaultWidth / defaultHeight;
		float aspectRatio = nowWidth / nowHeight;

		// Screens narrower than 2:3 match width. A 1080×2340 screen gives 0.46 < 0.67 and delta
		// 1.44, so the match value is 0; screens that are wider or equal match height (1).
		if(aspectRatio < nowAspectRatio){
			delta = nowAspectRatio / aspectRatio;
		}

		UnityEngine.UI.CanvasScaler CA = transform.GetComponent<UnityEngine.UI.CanvasScaler>();

		if(delta == 0){
			CA.matchWidthOrHeight = 1.0f;
		}else{
			CA.matchWidthOrHeight = 0.0f;
		}
	}
	

	void Update () {
	
	}
}
