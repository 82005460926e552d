/*
 * Holds the scene-wide tuning values, prefabs and UI references, reached through the instance set
 * in Awake, which ColumnScript reads to build tiles. It also saves progress at level end, slides
 * the top and bottom UI, and shows tutorial overlays. The tutorial step in
 * GlobalValue.newPlayGuide is shown half a second after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public bool isBusy;
	public bool touchIsSwallowed;

	public float gapBetweenObjects = 1.0f;
	public float initialObjectFallingDuration = 0.3f;
	public float objectFallingDuration = 0.3f;

	//每种ObjectType的方块
	public GameObject[] objectPrefabs;
	public GameObject fishPrefab;
	public GameObject jellyPrefab;
	public GameObject BombObjectPrefab;
	public GameObject penguinPrefab;
	public GameObject meterorFlyPrefab;
	public GameObject jellyParticles;
	public GameObject ComboEffect;
	public GameObject EffectObject;
	public GameObject BounsObject;

	public GameObject SkillBg;
	public Text skillExplain;
	public GameObject gameRoadFadeOut;

	//新手引导：guideView[第几步]
	public GameObject guideObject;
	public GameObject[] guideView;
	public GameObject[] skillGuideView;

	public GAui UITopObject;
	public GAui UIBottomObject;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		Invoke ("showGuideView", 0.5f);
	}

	//过关：保存最高关卡和星级
	public void GameOver ()
	{
		// Stored values only ever rise, so replaying a lower level or earning a lower grade leaves
		// both keys unchanged. levelgrade is zero-based: level 3 uses levelgrade[2] and the key
		// "levelgrade3".
		if (GlobalValue.i_want_level > GlobalValue.i_player_max_level) {
			GlobalValue.i_player_max_level = GlobalValue.i_want_level;
			PlayerPrefs.SetInt ("playermaxlevel", GlobalValue.i_player_max_level);
		}
		if (GlobalValue.i_current_grade > GlobalValue.levelgrade [GlobalValue.i_want_level - 1]) {
			GlobalValue.levelgrade [GlobalValue.i_want_level - 1] = GlobalValue.i_current_grade;
			PlayerPrefs.SetInt ("levelgrade" + GlobalValue.i_want_level, GlobalValue.i_current_grade);
		}
		// Reports the highest level reached, not the level just played.
		NorvaZoUtils.Instance.ReportScoreImmediately (GlobalValue.i_player_max_level);
	}

	public void moveOutUI ()
	{
		UITopObject.MoveOut (GUIAnimSystem.eGUIMove.SelfAndChildren);
		UIBottomObject.MoveOut (GUIAnimSystem.eGUIMove.SelfAndChildren);
	}

	public void moveInUI ()
	{
		UITopObject.MoveIn (GUIAnimSystem.eGUIMove.SelfAndChildren);
		UIBottomObject.MoveIn (GUIAnimSystem.eGUIMove.SelfAndChildren);
	}

	public void showGuideView ()
	{
		int step = GlobalValue.newPlayGuide;
		// A step beyond the array, or one with no prefab, shows nothing.
		if (step >= guideView.Length || guideView [step] == null) {
			return;
		}
		GameObject obj = Instantiate (guideView [step]);
		obj.transform.SetParent (guideObject.transform, false);
		if (step == 1 || step == 6) {
			//手指指向中间一列最下面的方块
			ColumnScript column = ColumnManager.instance.gameColumns [ColumnManager.instance.numberOfColumns / 2];
			// Row numberOfRows-2 is the lowest playable row, and numberOfColumns/2 is the middle
			// column (2 of 5), so the overlay takes that tile's world position.
			obj.transform.position = ((PlayingObject)column.playingObjectsScriptList [LevelStructure.instance.numberOfRows - 2]).transform.position;
		}
	}

	public void removeGuideView ()
	{
		// Destroy takes effect only after the frame's updates, so childCount stays fixed during
		// the loop and every child is reached.
		for (int i = 0; i < guideObject.transform.childCount; i++) {
			Destroy (guideObject.transform.GetChild (i).gameObject);
		}
	}
}
