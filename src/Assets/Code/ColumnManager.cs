/*
 * Creates one ColumnScript child for each column in the count read from LevelStructure and names
 * them Column 0, Column 1 and so on. It lays them out along local x using GameManager's gap,
 * centred on zero, with column 0 on the positive side. Both singletons must exist when Start runs,
 * and Awake publishes this instance for other scripts.
 */
using UnityEngine;

public class ColumnManager : MonoBehaviour {

	public static ColumnManager instance;
	internal ColumnScript[] gameColumns;
	internal int numberOfColumns;

	public int StoneCount;

	void Awake()
	{
		instance = this;
	}

	void Start(){
		numberOfColumns = LevelStructure.instance.numberOfColumns;


		gameColumns = new ColumnScript[numberOfColumns];
		for (int i = 0; i < gameColumns.Length; i++) {
			GameObject tempColumn = new GameObject();
			gameColumns[i] = tempColumn.AddComponent<ColumnScript>();

			tempColumn.transform.parent = this.transform;
			tempColumn.transform.localScale	= new Vector3(1.0f,1.0f,1.0f);

			tempColumn.name = "Column "+i;
		}

		float column0Position = 2.5f;
		
		// The count is halved with integer division. Five columns with gap 1 start at 2 and run
		// from 2 to -2, while four columns start at 1.5 and run from 1.5 to -1.5.
		if (numberOfColumns % 2 == 1) {
			column0Position = numberOfColumns / 2 * GameManager.instance.gapBetweenObjects;

		} else {
			column0Position = numberOfColumns / 2 * GameManager.instance.gapBetweenObjects - GameManager.instance.gapBetweenObjects * 0.5f;
		}
		
		for (int i = 0; i < gameColumns.Length; i++) {
			if(i < numberOfColumns) {
				gameColumns[i].columnIndex = i;
				gameColumns[i].transform.localPosition = new Vector3(column0Position - i * GameManager.instance.gapBetweenObjects,
				                                                     0.0f,
				                                                     0.0f);
			}
			else {
				Destroy(gameColumns[i].gameObject);
			}
		}
		
		ColumnScript[] tempGameColumns = gameColumns;
		gameColumns = new ColumnScript[numberOfColumns];
		for(int i = 0; i < numberOfColumns; i++) {
			gameColumns[i] = tempGameColumns[i];
		}
	}
}
