/*
 * Handles taps on a board piece. Presses are dropped while touch is swallowed or the board is
 * busy. Stones, meteors and cells with special slot 2 are skipped. A selected piece is unselected.
 * With a skill armed the skill goes to PutSkill; otherwise any non-bomb piece costs one move and
 * receives a penguin.
 */
using UnityEngine;

public class PlayingObjectTouch : MonoBehaviour
{
	private PlayingObject playingObjectScript;

	internal static PlayingObjectTouch instance;
	bool isTouched;


    void  Start ()
	{
		// Every piece sets this in Start, so it holds the last piece started.
		instance = this;
		playingObjectScript = GetComponent<PlayingObject> ();
	}

	internal void OnMouseDown ()
	{

		if (!GameManager.instance.touchIsSwallowed) {
			if(GameManager.instance.isBusy)
			return;
			isTouched = true;

			ObjectSelected ();
			// On guide steps 1 and 6, a tap advances the stored "Guide" step and removes the guide
			// object's first child, if any.
			if (GlobalValue.newPlayGuide == 1 || GlobalValue.newPlayGuide == 6) {
				if (GameManager.instance.guideObject.transform.childCount > 0) {
					PlayerPrefs.SetInt ("Guide", PlayerPrefs.GetInt ("Guide") + 1);
					GlobalValue.newPlayGuide = PlayerPrefs.GetInt ("Guide");
					Destroy (GameManager.instance.guideObject.transform.GetChild (0).gameObject);
				}
			}
			
		}
	}

    internal void ObjectSelected ()
    {
		if(null != playingObjectScript.myColumnScript.specialAvailability)
		{
			if (playingObjectScript.myColumnScript.specialAvailability [playingObjectScript.indexInColumn] == 2) {
				return;
			}
		}
		if(playingObjectScript.objectType==ObjectType.Stone
		   ||playingObjectScript.objectType == ObjectType.Meteor)
		{
			return;
		}
		// A second tap on a selected piece only clears the selection.
		if (playingObjectScript.isSelected == true) {
			playingObjectScript.UnSelectMe ();
			return;
		}

		if (Vector2.Distance(playingObjectScript.transform.position, transform.position) < GameManager.instance.gapBetweenObjects + 0.2f) {
				
			if (UIManager.instance.useSkill) {
				PutPenguinObject.instance.PutSkill (playingObjectScript);
			} else if (playingObjectScript.objectType != ObjectType.Bomb) {
			

					// A normal move takes one round off the counter, updates its text and AIPlay's
					// step count, then places the penguin.
					LevelStructure.instance.levelRounds--;
					UIManager.instance.moveCounts.text = LevelStructure.instance.levelRounds.ToString ();
					UIManager.instance.stepIsChange = true;
					AIPlay.instance.stepNumber += 1;
					PutPenguinObject.instance.PutPenguin (playingObjectScript);
					
				
			}
			
			
		} else {
			playingObjectScript.SelectMe ();       //选中主角，下次原地点击则取消选择     
		
		}
		
    }

	void OnMouseUp()
	{
		isTouched = false;
	}
}
