/*
 * Builds and holds one board column from the ColumnStructure that LevelStructure lists at
 * columnIndex, so columnIndex must be set before Start runs. Start fills parallel per-row lists of
 * playable tiles, fish and jelly. On edge columns and the top and bottom rows it places only
 * teleporters or bare colliders. DeleteBrustedItems empties the slots of burst tiles and
 * GetNumberOfItemsToAdd counts the holes. AddMissingItems packs the surviving tiles downward and
 * tweens new Land tiles in from above.
 */
using UnityEngine;
using System.Collections;

public class ColumnScript : MonoBehaviour {

	internal int columnIndex;
	/// <summary>
	/// Indexed by row from 0 at the top; border rows, and every row of an edge column, stay null.
	/// </summary>
	internal ArrayList playingObjectsScriptList;
	internal ArrayList boundaryObjects;
	/// <summary>
	/// 1 on a row holding a fish, otherwise 0; fishObjects holds the matching object or null.
	/// </summary>
	internal int[] fishAvailability;
	internal ArrayList fishObjects;
	/// <summary>
	/// Jelly layer count per row, copied from the structure; at exactly one layer the jelly object
	/// loses its first child.
	/// </summary>
	internal int[] specialAvailability;
	internal ArrayList specialObjects;

	int numberOfRows;
	bool isBoundary;

	void Start () {
		ColumnStructure structure = LevelStructure.instance.columnStructures [columnIndex];
		numberOfRows = LevelStructure.instance.numberOfRows;
		isBoundary = columnIndex == 0 || columnIndex == ColumnManager.instance.numberOfColumns - 1;

		playingObjectsScriptList = new ArrayList ();
		boundaryObjects = new ArrayList ();
		fishObjects = new ArrayList ();
		specialObjects = new ArrayList ();
		fishAvailability = new int[numberOfRows];
		specialAvailability = new int[numberOfRows];

		for (int i = 0; i < numberOfRows; i++) {
			playingObjectsScriptList.Add (null);
			fishObjects.Add (null);
			specialObjects.Add (null);
			// Without an objectTypes array, every row is Land.
			ObjectType type = structure.objectTypes == null ? ObjectType.Land : structure.objectTypes [i];

			// These cells never get a playable tile. A teleporter type becomes a boundary object,
			// and anything else becomes a BoxCollider2D; on the bottom row that collider is 1.2
			// tall and tagged StoneBoundary.
			if (isBoundary || i == 0 || i == numberOfRows - 1) {
				//边界：传送者，或者碰撞边框（最下面是石头边界）
				if (type == ObjectType.Transmit || type == ObjectType.Transmit2) {
					boundaryObjects.Add (NewObject (GameManager.instance.objectPrefabs [(int)type], i, 0));
				} else {
					GameObject border = new GameObject ("Border");
					border.transform.SetParent (transform, false);
					border.transform.localPosition = RowPosition (i);
					border.tag = i == numberOfRows - 1 ? "StoneBoundary" : "Border";
					border.AddComponent<BoxCollider2D> ().size = new Vector2 (1.0f, i == numberOfRows - 1 ? 1.2f : 1.0f);
				}
				continue;
			}

			if (structure.fish != null && structure.fish [i] == 1) {
				fishAvailability [i] = 1;
				fishObjects [i] = NewCell (GameManager.instance.fishPrefab, i);
			}
			if (structure.jelly != null && structure.jelly [i] > 0) {
				specialAvailability [i] = structure.jelly [i];
				GameObject jelly = NewCell (GameManager.instance.jellyPrefab, i);
				if (specialAvailability [i] == 1) {
					Destroy (jelly.transform.GetChild (0).gameObject);
				}
				specialObjects [i] = jelly;
			}
			playingObjectsScriptList [i] = NewObject (GameManager.instance.objectPrefabs [(int)type], i, structure.directions == null ? 0 : structure.directions [i]);
		}
	}

	Vector3 RowPosition (int row) {
		// Centres the rows on the column origin with row 0 highest: with 9 rows and gap 1, row 0
		// is at y 4, row 4 at 0 and row 8 at -4.
		return new Vector3 (0.0f, ((numberOfRows - 1) * 0.5f - row) * GameManager.instance.gapBetweenObjects, 0.0f);
	}

	GameObject NewCell (GameObject prefab, int row) {
		GameObject obj = Instantiate (prefab);
		obj.transform.SetParent (transform, false);
		obj.transform.localPosition = RowPosition (row);
		return obj;
	}

	PlayingObject NewObject (GameObject prefab, int row, int direction) {
		PlayingObject item = NewCell (prefab, row).GetComponent<PlayingObject> ();
		item.myColumnScript = this;
		item.indexInColumn = row;
		item.directionType = direction;
		item.SavedirectionType = direction;
		return item;
	}

	//消除已经爆掉的方块
	internal void DeleteBrustedItems () {
		for (int i = 0; i < playingObjectsScriptList.Count; i++) {
			PlayingObject item = (PlayingObject)playingObjectsScriptList [i];
			if (item != null && item.brust) {
				item.DestroyMe ();
				playingObjectsScriptList [i] = null;
			}
		}
	}

	internal int GetNumberOfItemsToAdd () {
		int count = 0;
		// Counts empty rows from 1 to numberOfRows-2; an edge column always gives 0 because
		// isBoundary stops the loop at once.
		for (int i = 1; !isBoundary && i < numberOfRows - 1; i++) {
			if (playingObjectsScriptList [i] == null) {
				count++;
			}
		}
		return count;
	}

	//方块往下掉，上面补新的随机方块
	void AddMissingItems () {
		// Scans upward from the lowest playable row, and target is the next slot to fill, so
		// survivors keep their order. With 7 rows and holes at 2 and 4: row 5 stays, 3 moves to 4,
		// 1 moves to 3, target ends at 2, and rows 1 and 2 get new tiles.
		int target = numberOfRows - 2;
		for (int i = target; i > 0; i--) {
			PlayingObject item = (PlayingObject)playingObjectsScriptList [i];
			if (item != null) {
				if (i != target) {
					playingObjectsScriptList [i] = null;
					playingObjectsScriptList [target] = item;
					item.indexInColumn = target;
					Fall (item, target);
				}
				target--;
			}
		}
		for (int i = target; i > 0; i--) {
			// The int overload of Random.Range excludes 5, so new tiles get a direction from 1 to
			// 4.
			PlayingObject item = NewObject (GameManager.instance.objectPrefabs [(int)ObjectType.Land], i, Random.Range (1, 5));
			// Each new tile starts target rows above its slot, so all of them fall the same
			// distance: with target 2, row 2 starts at row position 0 and row 1 at -1, above the
			// column.
			item.transform.localPosition = RowPosition (i - target);
			playingObjectsScriptList [i] = item;
			Fall (item, i);
		}
	}

	void Fall (PlayingObject item, int row) {
		Hashtable args = new Hashtable ();
		// The tween lasts objectFallingDuration however far the tile falls.
		args.Add ("time", GameManager.instance.objectFallingDuration);
		args.Add ("easeType", iTween.EaseType.linear);
		args.Add ("islocal", true);
		args.Add ("position", RowPosition (row));
		iTween.MoveTo (item.gameObject, args);
	}

	//第index行换成新的方块（过关奖励的炸弹），旧的方块留在场景里
	internal void ChangeItem (int index, GameObject prefab) {
		playingObjectsScriptList [index] = NewObject (prefab, index, 0);
	}
}
