/*
 * Gathers the non-null playing objects from every column in ColumnManager into one list and draws
 * a random index into that list. startAIGame does this only while testNumber is positive, and
 * NextStep does it on every call. Start must run before either method, because it creates the list
 * they clear, and Awake publishes the static instance.
 */
using UnityEngine;
using System.Collections;

public class AIPlay : MonoBehaviour {

	internal static AIPlay instance;
	internal ArrayList allObjectsScriptList;
	public int stepNumber;

	/// <summary>
	/// Each startAIGame call spends one unit, and at zero the method does nothing.
	/// </summary>
	public int testNumber = 100;

	public AIPlay()
	{

	}

	void Awake () {
		instance = this;
	}

	void Start () {
		stepNumber = 0;
		allObjectsScriptList = new ArrayList ();
	}

	void Update () {
	
	}


	public void startAIGame()
	{
		if(testNumber > 0){
			testNumber -= 1;
		allObjectsScriptList.Clear ();
		for(int j = 0; j < ColumnManager.instance.gameColumns.Length; j++) {
			for(int i = 0; i < ColumnManager.instance.gameColumns[j].playingObjectsScriptList.Count; i++) {
				if(ColumnManager.instance.gameColumns[j].playingObjectsScriptList[i] != null) {
					allObjectsScriptList.Add(ColumnManager.instance.gameColumns[j].playingObjectsScriptList[i]);
				}
			}
		}

		int randomNumber = Random.Range (0, allObjectsScriptList.Count);
		}
	}

	public void NextStep()
	{
		allObjectsScriptList.Clear ();
		for(int j = 0; j < ColumnManager.instance.gameColumns.Length; j++) {
			for(int i = 0; i < ColumnManager.instance.gameColumns[j].playingObjectsScriptList.Count; i++) {
				if(ColumnManager.instance.gameColumns[j].playingObjectsScriptList[i] != null) {
					allObjectsScriptList.Add(ColumnManager.instance.gameColumns[j].playingObjectsScriptList[i]);
				}
			}
		}

		int randomNumber = Random.Range (0, allObjectsScriptList.Count);
	}


}
