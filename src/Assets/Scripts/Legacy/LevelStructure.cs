/*
 * Per-level settings: Awake publishes the static instance, counts child transforms as columns and
 * collects ColumnStructure components; levelRounds and passRestrict drive the end checks.
 */
using UnityEngine;

public class LevelStructure : MonoBehaviour {

    public static LevelStructure instance;

    internal int numberOfColumns;
    internal ColumnStructure [] columnStructures;
    public int numberOfRows = 5;

    public int levelRounds;
    public int [] passRestrict;
    public int [] LevelStarScore;

    void Awake ()
    {
        instance = this;
        numberOfColumns = transform.GetChildCount();
        columnStructures = transform.GetComponentsInChildren<ColumnStructure> ();
    }

    void Start ()
    {
    }
}
