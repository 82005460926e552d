/*
 * Runs the board cycle after each move and decides how a level ends. CheckBoardState marks
 * GameManager busy, has every column delete its brust items, staggers each refilling column on a
 * timer and schedules an end check after the estimated fall. A level passes when every
 * passRestrict entry is zero. With moves left, Combo turns each remaining move into a bomb on a
 * random piece, and addEnd explodes them, refills and shows the pass screen. State is shared
 * through GlobalValue flags, GameManager.isBusy and LevelStructure.levelRounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameOperations : MonoBehaviour
{

	public static GameOperations instance;
	bool isOver = true;


	void Awake ()
	{
		// Other scripts reach this component through the static instance; a later Awake on another
		// GameOperations would replace it.
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		suggestionItems = new PlayingObject[2];
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	internal PlayingObject[] suggestionItems;

				/* Global Methods   */
	internal void CheckBoardState ()
	{
		// The busy flag goes up first because touch handling returns early while it is set, so no
		// move lands mid-cascade.
		GameManager.instance.isBusy = true;
		RemoveBrustItems ();
		AddMissingItems ();
		
	}

	internal void RemoveBrustItems ()
	{
		for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++) {
			ColumnManager.instance.gameColumns [i].DeleteBrustedItems ();
		}
	}

	internal void AddMissingItems ()
	{
		
		// coll starts at 0.5 s and grows 0.05 s per refilling column; temp keeps only the last
		// such column's fall estimate. Example: columns needing 2, 0 and 3 items refill at 0.5 s
		// and 0.55 s, and coll ends at 0.6. With initialObjectFallingDuration 0.2, temp = 0.2 *
		// (0.9 + 0.3) = 0.24, so the end check runs at 0.84 s.
		float coll = 0.5f;
		float temp = 0;
		
		for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++) {
			
			if (ColumnManager.instance.gameColumns [i].GetNumberOfItemsToAdd () > 0) {
				// Invoke finds the method by name on the column component, so the string must
				// match.
				ColumnManager.instance.gameColumns [i].Invoke ("AddMissingItems", coll);		
				coll += 0.05f;
				temp = GameManager.instance.initialObjectFallingDuration * (0.9f + ColumnManager.instance.gameColumns [i].GetNumberOfItemsToAdd () / 10.0f);
				
			}
			
		}
		stoneCount = 0;
		
		// The stone check applies only when a stone was just triggered and no moves remain;
		// isStoneClick is cleared in both branches so it counts once.
		if (GlobalValue.isStoneClick && LevelStructure.instance.levelRounds <= 0) {
			//在移动次数等于0的情况下，判断是否游戏结束

			
			int stonecount = 0;
			bool result = true;
			GlobalValue.isStoneClick = false;
			
			// stonecount holds the index of the latest stone and is not reset between columns.
			// Once it is above zero, any item at or after that index that is not brust clears
			// result; a stone at index 0 starts nothing. Example: stone at 2, unbrust item at 3,
			// result false.
			for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++) {
				
				for (int j = 0; j < ColumnManager.instance.gameColumns [i].playingObjectsScriptList.Count; j++) {
					if (ColumnManager.instance.gameColumns [i].playingObjectsScriptList [j] != null) {
						PlayingObject obj = (PlayingObject)ColumnManager.instance.gameColumns [i].playingObjectsScriptList [j];
					
						if (obj.objectType == ObjectType.Stone) {
							stonecount = j;
							stoneCount++;
						}
						if (j >= stonecount && !obj.brust && stonecount > 0) {
							result = false;
						}
					}
				}
				
			}
			// Only a true result schedules gameOver1; the busy flag drops here either way.
			if (result) {
				Invoke ("gameOver1", coll + temp);
				
			}
			GameManager.instance.isBusy = false;
			
		} else {
			GlobalValue.isStoneClick = false;
				Invoke("gameOver2", coll + temp);//判断游戏是否结束
			}
		
		
	}

	void gameOver1 ()
	{

		// isGameOver is checked then set, so one outcome per level. A pass awards 3 power saved
		// under "powerCount" and opens the pass screen; otherwise defeat shows. isBusy stays true.
		GameManager.instance.isBusy = true;
		bool res1 = true;
		GlobalValue.isStoneClick = false;
		
		for (int m = 0; m < LevelStructure.instance.passRestrict.Length; m++) {
			if (LevelStructure.instance.passRestrict [m] != 0) {
				res1 = false;
			}
		}
		if (res1 && !GlobalValue.isGameOver) {
			
			GlobalValue.i_powerCount += 3;
			PlayerPrefs.SetInt ("powerCount", GlobalValue.i_powerCount);

			UIManager.instance.PassObject.gameObject.SetActive (true);

			
			GameManager.instance.moveOutUI ();
			GlobalValue.isGameOver = true;
			
			GameManager.instance.GameOver ();
			UIManager.instance.showPowerAndCoin ();
			PassManager.instance.showObject ();
		} else if (!res1 && !GlobalValue.isGameOver) {
			
			UIManager.instance.showDefeate ();
			GlobalValue.isGameOver = true;
		
		}
	}

	internal void gameOver2 ()
	{
		if (LevelStructure.instance.levelRounds == 0) {
			GameManager.instance.isBusy = true;
			bool res1 = true;
			GlobalValue.isStoneClick = false;
		
			for (int m = 0; m < LevelStructure.instance.passRestrict.Length; m++) {
				if (LevelStructure.instance.passRestrict [m] != 0) {
					res1 = false;
				}
			}
			if (res1 && !GlobalValue.isGameOver) {
				GlobalValue.i_powerCount += 3;
				PlayerPrefs.SetInt ("powerCount", GlobalValue.i_powerCount);
				UIManager.instance.PassObject.gameObject.SetActive (true);		
		
				GameManager.instance.moveOutUI ();
				GlobalValue.isGameOver = true;
			
				GameManager.instance.GameOver ();
				UIManager.instance.showPowerAndCoin ();
				PassManager.instance.showObject ();
			} else if (!res1 && !GlobalValue.isGameOver) {
			
				UIManager.instance.showDefeate ();
				GlobalValue.isGameOver = true;
			
			}
		} else {

		
			// With moves left, any non-zero passRestrict entry just releases the board for the
			// next move.
			bool res1 = true;
		
			for (int m = 0; m < LevelStructure.instance.passRestrict.Length; m++) {
				if (LevelStructure.instance.passRestrict [m] != 0) {
					res1 = false;
				}
			}
			if (res1 && !GlobalValue.isGameOver) {
			
				GameManager.instance.isBusy = true;
				
				
				GlobalValue.i_powerCount += 3;
				PlayerPrefs.SetInt ("powerCount", GlobalValue.i_powerCount);
			
			
				GameManager.instance.isBusy = true;

				// PlayerPrefs.GetInt returns 0 for a missing key, so a first pass with any grade
				// above zero is stored; later passes only raise it.
				if (GlobalValue.i_current_grade > PlayerPrefs.GetInt ("levelgrade" + GlobalValue.i_want_level.ToString ())) {
					PlayerPrefs.SetInt ("levelgrade" + GlobalValue.i_want_level.ToString (), GlobalValue.i_current_grade);
				}


				GlobalValue.isGameOver = true;
				
				
				GameManager.instance.BounsObject.gameObject.SetActive (true);
			
			
				Invoke ("Combo", 2.0f);


			} else {
			
				GameManager.instance.isBusy = false;
			}
		}


	}




	internal System.Collections.ArrayList allPlayingObjects;

	int index = 0;
	int stoneCount;

	internal void Combo ()
	{
		
		// index ends as the count of non-null pieces gathered, and ComboEffect picks targets from
		// 0 to index - 1.
		allPlayingObjects = new System.Collections.ArrayList ();
		index = 0;
		for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++) {
			
			for (int j = 0; j < ColumnManager.instance.gameColumns [i].playingObjectsScriptList.Count; j++) {
				if (ColumnManager.instance.gameColumns [i].playingObjectsScriptList [j] != null) {

					index++;
					PlayingObject obj = (PlayingObject)ColumnManager.instance.gameColumns [i].playingObjectsScriptList [j];
					allPlayingObjects.Add (obj);
				}
				
				
			}
			
		}
		StartCoroutine (ComboEffect ());
		// levelRounds is read before ComboEffect decrements it, since the coroutine runs only to
		// its first wait. With 4 moves left, bombs fly at 0.5 to 2.0 s, each for 0.5 s, and addEnd
		// runs at 4 * 0.5 + 1 = 3 s.
		Invoke ("addEnd", LevelStructure.instance.levelRounds * 0.5f + 1);

		
	}

	System.Collections.ArrayList arrBomb;

	public void showBombEffect ()
	{
		
		
		// Each bomb looks up what now sits in its original slot, which AnimationEnd filled via
		// ChangeItem, for delRoundRoad; the explosion attaches to the stored piece at its local
		// origin.
		foreach (PlayingObject PlayingObj in arrBomb) {
		PutPenguinObject.instance.delRoundRoad ((PlayingObject)ColumnManager.instance.gameColumns [PlayingObj.myColumnScript.columnIndex].playingObjectsScriptList [PlayingObj.indexInColumn]);
			GameObject temp = Instantiate (GamePrefabs.instance.ExplosionParticles, Vector3.zero, Quaternion.identity);
			temp.transform.SetParent (PlayingObj.transform, false);
			temp.transform.localScale = new Vector3 (1, 1, 1);
			temp.transform.localPosition = new Vector3 (0, 0, 0);

			// IsSound 0 mutes, 1 unmutes, any other value leaves the prefab setting.
			if (PlayerPrefs.GetInt ("IsSound") == 0) {
				temp.GetComponent<AudioSource> ().mute = true;
				
			} else if (PlayerPrefs.GetInt ("IsSound") == 1) {
				temp.GetComponent<AudioSource> ().mute = false;
				
			}
		}
	}

	public void addEnd ()
	{
		
		showBombEffect ();
		// Brust items are cleared and the same staggered refill runs, with the pass screen timed
		// after the last estimated fall.
		RemoveBrustItems ();
		float coll = 0.5f;
		float temp = 0;
		for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++) {
			
			if (ColumnManager.instance.gameColumns [i].GetNumberOfItemsToAdd () > 0) {
				ColumnManager.instance.gameColumns [i].Invoke ("AddMissingItems", coll);		
				coll += 0.05f;
				temp = GameManager.instance.initialObjectFallingDuration * (0.9f + ColumnManager.instance.gameColumns [i].GetNumberOfItemsToAdd () / 10.0f);
				
			}
		}
		Invoke ("showSuccessView", coll + temp);
	}

	void showSuccessView ()
	{
		UIManager.instance.PassObject.gameObject.SetActive (true);
		
		if (PlayerPrefs.GetInt ("IsSound") == 0) {
			UIManager.instance.PassObject.GetComponent<AudioSource> ().mute = true;
			
		} else if (PlayerPrefs.GetInt ("IsSound") == 1) {
			UIManager.instance.PassObject.GetComponent<AudioSource> ().mute = false;
			
		}
		GameManager.instance.moveOutUI ();
		GameManager.instance.GameOver ();
		UIManager.instance.showPowerAndCoin ();
		PassManager.instance.showObject ();
	}

	IEnumerator ComboEffect ()
	{
		// rangeNumber gets one distinct piece index per remaining move; distinct picks need index
		// to be at least lastCount.
		int lastCount = LevelStructure.instance.levelRounds;

		int [] rangeNumber = new int[lastCount];
		rangeNumber = GetRecursiveRandomNum (rangeNumber, 0, index);
		ArrayList savePos = new ArrayList ();
		arrBomb = new ArrayList ();
	
		for (int i = 0; i < lastCount; i++) {
			// Each step waits 0.5 s, spends one move and flies an effect from EffectObject's
			// center to its target; oncompleteparams hands AnimationEnd the effect and target in
			// that order.
			yield return new WaitForSeconds (0.5f);
		
			LevelStructure.instance.levelRounds--;
			UIManager.instance.moveCounts.text = LevelStructure.instance.levelRounds.ToString ();
			UIManager.instance.stepIsChange = true;
			 
			GameObject temp = Instantiate (GameManager.instance.ComboEffect);
			
			temp.transform.SetParent (GameManager.instance.EffectObject.transform, false);
			
			temp.transform.localPosition = Vector3.zero;
			savePos.Add (rangeNumber [i]);
			PlayingObject obj = (PlayingObject)allPlayingObjects [rangeNumber [i]];
			System.Collections.ArrayList arr = new System.Collections.ArrayList ();
			arr.Add (temp);
			arr.Add (obj);
			arrBomb.Add (obj);
			Hashtable args = new Hashtable ();
			args.Add ("time", 0.5f);
			args.Add ("easeType", iTween.EaseType.linear);
			args.Add ("position", obj.transform.position);
		
			
			args.Add ("oncomplete", "AnimationEnd"); 
			args.Add ("oncompleteparams", arr);
			args.Add ("oncompletetarget", this.gameObject);
			iTween.MoveTo (temp, args);
			

		

		}
		
	
		
	}


	public static int [] GetRecursiveRandomNum (int [] arrnum, int min, int max)
	{
		// Seeded from the tick count cast to int; Next(min, max) excludes max.
		System.Random ra = new System.Random ((int)DateTime.Now.Ticks);
		for (int i = 0; i < arrnum.Length; i++) {
			int tmp = ra.Next (min, max);
			//用一个临时变量来接收返回的不重复的值
			arrnum [i] = GetDetermine (arrnum, tmp, min, max, ra);
			//把值存到数组中
		}
		return arrnum;
	}

	private static int GetDetermine (int [] arrnum, int tmp, int minValue, int maxValue, System.Random ra)
	{
		// A clash rerolls and recurses; the recursive call rescans the whole array, so the
		// returned value matches no entry.
		for (int i = 0; i <= arrnum.Length - 1; i++) {
			if (arrnum [i] == tmp) {
				//如果发现与数组中任意值相同，则再调用GetDetermine一次，
				tmp = ra.Next (minValue, maxValue);
				//然后重新产生新的随机数


				tmp = GetDetermine (arrnum, tmp, minValue, maxValue, ra);
				//并重新比较
			}
		}
		return tmp;
	}
	
		
	void AnimationEnd (System.Collections.ArrayList obj)
	{
        Destroy((GameObject)obj[0]);   
		
	
        // The target's slot gets a BombObjectPrefab via ChangeItem, then the old target shrinks
        // away through RoadSetActive.
        ColumnManager.instance.gameColumns[((PlayingObject)obj[1]).myColumnScript.columnIndex].ChangeItem(((PlayingObject)obj[1]).indexInColumn, GameManager.instance.BombObjectPrefab);
		((PlayingObject)obj[1]).GetComponentInParent<PlayingObject>().RoadSetActive(false);
	}


	void checkCloud ()
	{
		for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++) {
			
			for (int j = 0; j < ColumnManager.instance.gameColumns[i].playingObjectsScriptList.Count; j++) {
				if (ColumnManager.instance.gameColumns[i].playingObjectsScriptList[j] != null) {

					if (((PlayingObject)ColumnManager.instance.gameColumns[i].playingObjectsScriptList[j]).objectType == ObjectType.Cloud && ((
					PlayingObject)ColumnManager.instance.gameColumns[i].playingObjectsScriptList
			[j]).Rotate) {
					
						iTween.RotateTo ((GameObject)ColumnManager.instance.gameColumns[i].playingObjectsScriptList[j], new Vector3 (1, 100, 1), 0.3f);
					}
				}
				
			}
			
		}

	}

	void deleCloud (int i1, int i2, int line)
	{

	
		// Both ends inclusive: i1 = 1, i2 = 3 marks row line in columns 1, 2 and 3 brust and
		// scores them as delSame.
		for (int i = i1; i < i2 + 1; i++) {
			if (ColumnManager.instance.gameColumns [i].playingObjectsScriptList [line] != null) {

				PlayingObject obj = (PlayingObject)ColumnManager.instance.gameColumns [i].playingObjectsScriptList [line];
				
			
					obj.GetComponentInParent<PlayingObject> ().brust = true;
					obj.GetComponentInParent<PlayingObject> ().RoadSetActive (false);
				
				PutPenguinObject.instance.ScoreAction (obj, ToolTypes.delSame);
			}
			
		}


		instance.AssignNeighbours ();

	}




	internal void AssignNeighbours ()
	{
	

		// Runs the full board check, then resets the falling duration to its initial value.
		CheckBoardState ();	
		GameManager.instance.objectFallingDuration = GameManager.instance.initialObjectFallingDuration;
		
	}//Assign Neighbours

}
