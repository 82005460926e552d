/*
 * Drives the penguin piece of a tile puzzle. PutPenguin places it on a tapped tile, Update slides
 * it along the current direction while its spawned image exists, and OnTriggerEnter2D reacts to
 * what it enters: it turns on roads, teleports between transmit tiles, wears down monsters, blasts
 * around bombs and stops at borders. Each consumed tile goes through ScoreAction, which raises a
 * per-run chain counter, adds to the total, updates the score UI and floats a fading label.
 * PutSkill applies whichever skill flag UIManager has set to a tapped tile and spends one stored
 * charge.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PutPenguinObject : MonoBehaviour {
    /// <summary>
    /// Assigned in Start rather than Awake, so a caller running in another Start may find it still
    /// unset.
    /// </summary>
    internal static PutPenguinObject instance;//实例化
    /// <summary>
    /// Penguin image that PutPenguin instantiates as a child; while it exists, Update moves this
    /// object and road hits are handled, and destroying it on a border hit ends the run.
    /// </summary>
    private GameObject temp;
    /// <summary>
    /// Points from the most recent ScoreAction; it is reset to 0 at the start of each award and on
    /// a border hit.
    /// </summary>
    private int score=0;
    /// <summary>
    /// Running total shown in the UI; the border branch resets score and runTime but not this.
    /// </summary>
    private int getScore;
    /// <summary>
    /// Count of tiles scored since the run began, and a multiplier on each award: the third Land
    /// tile of a run earns three times what the first did.
    /// </summary>
    private int runTime;
    /// <summary>
    /// Teleport latch: it is set on entering a transmit tile so that landing on the destination
    /// tile does not send the penguin back, and it is cleared when a road or monster tile is
    /// destroyed or the run ends.
    /// </summary>
    private bool isCrash = false;
    private Vector3 direction = Vector3.up;
    /// <summary>
    /// Sprites chosen by directionType: 1 (up) uses penguin3, 2 (left) penguin2, 3 (down) penguin4
    /// and 4 (right) penguin1.
    /// </summary>
    private Sprite penguin1, penguin2, penguin3, penguin4;
	void Start () {
        instance = this;
        // These paths are resolved under a Resources folder; if one is missing, the cast gives a
        // null sprite.
        penguin1 = Resources.Load("Playing Objects/penguin1", typeof(Sprite)) as Sprite;//根据文件名，动态加载图片
        penguin2 = Resources.Load("Playing Objects/penguin2", typeof(Sprite)) as Sprite;
        penguin3 = Resources.Load("Playing Objects/penguin3", typeof(Sprite)) as Sprite;
        penguin4 = Resources.Load("Playing Objects/penguin4", typeof(Sprite)) as Sprite;
    }
	
	// Update is called once per frame
	void Update () {
        // Unity's bool test on an object is false after Destroy, so movement halts once the image
        // is gone.
        if (temp)
        {//根据世界坐标直线移动
            // Moves two world units per second, independent of frame rate; the child image rides
            // along with this object.
            transform.Translate(direction * 2 * Time.deltaTime, Space.World);
        }
    }
    /// <summary>
    /// 游戏逻辑、碰撞触发
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Road")
        {
            
            // A tile already marked brust is ignored, so the same road cannot turn or score the
            // penguin twice.
            if (temp && !col.GetComponentInParent<PlayingObject>().brust)
            {//临时对象存在，碰撞方块的摧毁属性为假
                // A directionType outside 1–4 leaves direction and sprite unchanged, but the tile
                // is still scored and removed.
                if (col.GetComponentInParent<PlayingObject>().directionType == 1)
                {
                    direction = Vector3.up;
                    temp.gameObject.GetComponent<Image>().sprite = penguin3;
                }
                else if (col.GetComponentInParent<PlayingObject>().directionType == 2)
                {
                    direction =Vector3.left ;
                    temp.gameObject.GetComponent<Image>().sprite = penguin2;
                }
                else if (col.GetComponentInParent<PlayingObject>().directionType == 3)
                {
                    direction = Vector3.down;
                    temp.gameObject.GetComponent<Image>().sprite = penguin4;
                }
                else if (col.GetComponentInParent<PlayingObject>().directionType == 4)
                {
                    direction = Vector3.right;
                    temp.gameObject.GetComponent<Image>().sprite = penguin1;
                }
                ScoreAction(col.GetComponentInParent<PlayingObject>(), ToolTypes.normal);//加分
                // Snapping to the tile centre keeps the path on the grid after a turn, because the
                // trigger fires as soon as the colliders touch.
                transform.position = new Vector3(col.GetComponentInParent<PlayingObject>().transform.position.x, col.GetComponentInParent<PlayingObject>().transform.position.y, 0);
                col.GetComponentInParent<PlayingObject>().brust = true;
                col.GetComponentInParent<PlayingObject>().RoadSetActive(false);//方块消除动画、摧毁
                // Clearing the latch here lets the next transmit tile teleport again.
                isCrash = false;
            }
        }
        else if (col.gameObject.tag == "Border" || col.gameObject.tag== "StoneBoundary" )
        {//边界事件
            // Destroying the image stops Update's movement, and disabling the collider blocks
            // further triggers until PutPenguin re-enables it.
            Destroy(temp);
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            score = 0;//偏移量
            runTime = 0;//总偏移量
            isCrash = false;
            GameOperations.instance.AssignNeighbours();//初始化
        }
        else if (col.gameObject.tag == "TRANSMIT")
        {//传送者
            // Arriving on the destination transmit tile fires this branch again; the latch makes
            // that second entry do nothing.
            if (!isCrash) //表示第二个传送者可用
            {
                isCrash = true; //表示第二个传送者不可用
                // If any Transmit2 object exists, it is the target for every transmit hit;
                // otherwise the penguin jumps to the first Transmit object at a different position
                // from the one hit.
                if (Transmit2() != null)//得到第一个传送者
                {
                    transform.position = new Vector3(Transmit2().transform.position.x, Transmit2().transform.position.y, 0);
                }
                else
                {
                    transform.position = new Vector3(Transmit(col).transform.position.x, Transmit(col).transform.position.y, 0);
                }
            }
        }
        else if(col.gameObject.tag == "Monster")
        {
            // Monster hit points are kept as text in a child named "Text" of the collider's
            // parent, and int.Parse throws if that text is not an integer.
            int n = int.Parse(col.transform.parent.transform.Find("Text").gameObject.GetComponent<Text>().text);
            n--;
            // Example: "3" becomes "2" and plays the hit animation, while "1" drops to 0 and
            // destroys the monster; in neither case does the direction change.
            if (n>0)
            {
                col.transform.parent.transform.Find("Text").gameObject.GetComponent<Text>().text = n.ToString();
                col.GetComponentInParent<PlayingObject>().monsterAnimation(monsterMove.hit);
            }
            else
            {
                col.GetComponentInParent<PlayingObject>().brust = true;
                col.GetComponentInParent<PlayingObject>().RoadSetActive(false);//方块消除动画、摧毁
                isCrash = false;
            }
        }
        else if(col.gameObject.tag == "Bomb")
        {//打到炸弹
            // The bomb tile itself is in the set delRoundRoad clears, so it is removed together
            // with its neighbours.
            delRoundRoad(col.GetComponentInParent<PlayingObject>());//周围消除
            GameObject particles = Instantiate(GamePrefabs.instance.bombParticles, Vector3.zero, Quaternion.identity);//粒子特效
            // The particles are parented to the bomb's collider without keeping world position,
            // then reset to unit scale and a zero offset so they sit on the bomb.
            particles.transform.SetParent(col.transform, false);
            particles.transform.localScale = new Vector3(1, 1, 1);
            particles.transform.localPosition = new Vector3(0,0,0);
        }
    }

    /// <summary>
    /// Scans every column's boundaryObjects in order and returns the first non-null entry of type
    /// Transmit2, or null if there is none.
    /// </summary>
    private PlayingObject Transmit2()
    {
        for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
        {
            for (int j = 0; j < ColumnManager.instance.gameColumns[i].boundaryObjects.Count; j++)
            {
                if (ColumnManager.instance.gameColumns[i].boundaryObjects[j] != null)
                {
                    PlayingObject temp = (PlayingObject)ColumnManager.instance.gameColumns[i].boundaryObjects[j];
                    if (temp.objectType == ObjectType.Transmit2)//获取第一个传送者
                    {
                        return temp;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same scan, but it looks for a Transmit object whose position differs from the tile just hit,
    /// so the penguin lands on the other one.
    /// </summary>
    private PlayingObject Transmit(Collider2D col)
    {
        for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
        {
            for (int j = 0; j < ColumnManager.instance.gameColumns[i].boundaryObjects.Count; j++)
            {
                if (ColumnManager.instance.gameColumns[i].boundaryObjects[j] != null)
                {
                    PlayingObject temp = (PlayingObject)ColumnManager.instance.gameColumns[i].boundaryObjects[j];
                    if (temp.objectType == ObjectType.Transmit && temp.transform.position != col.GetComponentInParent<PlayingObject>().transform.position)//第二个传送
                    {
                        return temp;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 得分
    /// </summary>
    /// <param name="obj">分数叠加方块</param>
    /// <param name="type">类型</param>
    public void ScoreAction(PlayingObject obj,ToolTypes type)
    {
        // Raised before the calculation, so the first scored tile of a run uses runTime 1.
        runTime++;
        Text scoreText = Resources.Load("LevelPrefab/ScoreText", typeof(Text)) as Text;//加载预制体
        Text tempText = Instantiate(scoreText);

        score = 0;
        if (obj.objectType == ObjectType.Land)
        {
            // Multiplying before the division by 10 keeps integer truncation to the end: with
            // runTime 3 and a type value of 5, a Land tile gives 10*3*5/10 = 15 and an Ice tile
            // 150. Other object types score 0 before the fish bonus.
            score = 10 * runTime * (int)type / 10;
        }else if (obj.objectType == ObjectType.Ice)
        {
            score = 100 * runTime * (int)type / 10;
        }
        
        // The fish bonus adds a flat 50 when the column's fishAvailability entry at this tile's
        // index is 1; it is not scaled by runTime.
        if (obj.myColumnScript.fishAvailability!=null&& obj.myColumnScript.fishAvailability[obj.indexInColumn] == 1)
        {//吃到鱼额外加分
            score = score + 50;
        }
        tempText.text = score.ToString();
        getScore += score;
        // The total is formatted through the localization service rather than written as a bare
        // number, then passed on to update the star progress.
        UIManager.instance.ScoreScore.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey("10013", getScore.ToString());
        UIManager.instance.GetScoreStarProcess(getScore);

        // The label joins this object's parent and is placed at the tile's world position; its
        // local position is read afterwards, so the target of the move is 20 local units higher.
        tempText.transform.SetParent(transform.parent,false);
        tempText.rectTransform.localScale = new Vector3(1,1,1);
        tempText.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, 0);
        Vector3 pos = tempText.transform.localPosition;
        Hashtable hash = new Hashtable();
        hash.Add("time", 0.5f);
        hash.Add("easeType", iTween.EaseType.easeOutBack);
        hash.Add("islocal", true);
        hash.Add("position", new Vector3(pos.x, pos.y+20, 0));
        // iTween invokes these callbacks by name on this gameObject, so AnimationStart and
        // AnimationEnd must keep their names. The label fades while it rises for 0.5s and is
        // destroyed at the end.
        hash.Add("onstart", "AnimationStart");
        hash.Add("onstartparams", tempText);
        hash.Add("onstarttarget", gameObject);
        hash.Add("oncomplete", "AnimationEnd");
        hash.Add("oncompleteparams", tempText.gameObject);
        hash.Add("oncompletetarget", gameObject);
        iTween.MoveTo(tempText.gameObject, hash);
    }
    /// <summary>
    /// 移除石头加分
    /// </summary>
    /// <param name="obj"></param>
    public void stoneScore(PlayingObject obj)
    {
        Text scoreText = Resources.Load("LevelPrefab/ScoreText", typeof(Text)) as Text;//加载预制体
        Text tempText = Instantiate(scoreText);
        tempText.text = 500.ToString();
        getScore += 500;
        UIManager.instance.ScoreScore.text = getScore.ToString();
        UIManager.instance.GetScoreStarProcess(getScore);

        tempText.transform.SetParent(transform.parent, false);
        tempText.rectTransform.localScale = new Vector3(1, 1, 1);
        tempText.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, 0);
        Vector3 pos = tempText.transform.localPosition;
        Hashtable hash = new Hashtable();
        hash.Add("time", 0.5f);
        hash.Add("easeType", iTween.EaseType.easeOutBack);
        hash.Add("islocal", true);
        hash.Add("position", new Vector3(pos.x, pos.y + 20, 0));
        hash.Add("onstart", "AnimationStart");
        hash.Add("onstartparams", tempText);
        hash.Add("onstarttarget", gameObject);
        hash.Add("oncomplete", "AnimationEnd");
        hash.Add("oncompleteparams", tempText.gameObject);
        hash.Add("oncompletetarget", gameObject);
        iTween.MoveTo(tempText.gameObject, hash);
    }

    private void AnimationStart(Text obj)
    {//动画
        // Fades to transparent over the same 0.5s as the move, ignoring the time scale.
        obj.CrossFadeAlpha(0, 0.5f, true);
    }
    private void AnimationEnd(GameObject obj)
    {
        Destroy(obj);
    }
    /// <summary>
    /// 放置企鹅
    /// </summary>
    /// <param name="item"></param>
    internal void PutPenguin(PlayingObject item)
    {
        // Destroying any previous image first keeps a single penguin running; the collider was
        // disabled when the last run ended.
        Destroy(temp);//隐藏对象销毁
        gameObject.GetComponent<BoxCollider2D>().enabled = true;//将自身碰撞器激活
        GameManager.instance.isBusy = true;
        if (item.GetComponent<PlayingObject>().directionType == 1)
        {
            direction = Vector3.up;
            // The sprite is set on the prefab itself before Instantiate, so the copy starts with
            // the right facing and later spawns inherit the change.
            GameManager.instance.penguinPrefab.GetComponent<Image>().sprite = penguin3;
        }
        else if (item.GetComponent<PlayingObject>().directionType == 2)
        {
            direction = Vector3.left;
            GameManager.instance.penguinPrefab.GetComponent<Image>().sprite = penguin2;
        }
        else if (item.GetComponent<PlayingObject>().directionType == 3)
        {
            direction = Vector3.down;
            GameManager.instance.penguinPrefab.GetComponent<Image>().sprite = penguin4;
        }
        else if (item.GetComponent<PlayingObject>().directionType == 4)
        {
            direction = Vector3.right;
            GameManager.instance.penguinPrefab.GetComponent<Image>().sprite = penguin1;
        }
        // Spawned as a child so that it moves with this object and Update sees temp as present.
        temp = Instantiate(GameManager.instance.penguinPrefab, Vector3.zero, Quaternion.identity);
        temp.transform.SetParent(transform, false);
        temp.transform.localScale = new Vector3(1, 1, 1);
        // The run starts on the tapped tile, which is scored as its first tile and removed.
        transform.position = new Vector3(item.transform.position.x, item.transform.position.y, 0);
        ScoreAction(item,ToolTypes.normal);
        item.brust = true;
        item.RoadSetActive(false);
    }

    /// <summary>
    /// 刷新技能，缓存中数量-1
    /// </summary>
    /// <param name="tip"></param>
    private void refreshSkillCount(int tip)
    {
        // The count is stored under "skillCount" plus tip+1, so skill index 0 uses key
        // "skillCount1". Callers check that the cached count is above 0 before calling.
        PlayerPrefs.SetInt("skillCount" + (tip + 1), PlayerPrefs.GetInt("skillCount" + (tip + 1)) - 1);
        // Reading the value back from PlayerPrefs keeps the cached GlobalValue count equal to the
        // stored one; the skill UI is redrawn afterwards.
        GlobalValue.skillCount[tip] = PlayerPrefs.GetInt("skillCount" + (tip + 1));
        SkillManager.instance.updateSkillCount();
    }
    
    /// <summary>
    /// Flags are checked in a fixed order and only the first set one is handled. A skill runs and
    /// its flag is cleared only when its count is above 0; otherwise the flag stays set. The
    /// background is hidden, useSkill is cleared and neighbours are reassigned in every case.
    /// </summary>
    internal void PutSkill(PlayingObject item)
    {
        GameManager.instance.SkillBg.gameObject.SetActive(false);
        UIManager.instance.useSkill = false;
        if (UIManager.instance.deleteOneRoad)
        {//消除一个方块，没得分
            if (GlobalValue.skillCount[0] > 0)
            {
                refreshSkillCount(0);
                UIManager.instance.deleteOneRoad = false;
                item.GetComponentInParent<PlayingObject>().brust = true;
                item.GetComponentInParent<PlayingObject>().RoadSetActive(false);
                ScoreAction(item.GetComponentInParent<PlayingObject>(), ToolTypes.delOne);
            }
        }
        else if (UIManager.instance.deleteSameRoad)
        {//消除相同方向的
            if (GlobalValue.skillCount[1] > 0)
            {
                refreshSkillCount(1);
                UIManager.instance.deleteSameRoad = false;
                // Visits every column but bounds the index by the tapped tile's column length, and
                // removes each tile with the same directionType, the tapped tile included.
                for (int x = 0; x < ColumnManager.instance.gameColumns.Length; x++)
                {
                    for (int i = 0; i < item.myColumnScript.playingObjectsScriptList.Count; i++)
                    {
                        if (ColumnManager.instance.gameColumns[x].playingObjectsScriptList[i] != null)
                        {
                            PlayingObject tempObj = (PlayingObject)ColumnManager.instance.gameColumns[x].playingObjectsScriptList[i];
                            if (tempObj.directionType == item.GetComponent<PlayingObject>().directionType)
                            {
                                tempObj.GetComponentInParent<PlayingObject>().brust = true;
                                tempObj.GetComponentInParent<PlayingObject>().RoadSetActive(false);
                                ScoreAction(tempObj, ToolTypes.delSame);
                            }
                        }
                    }
                }
            }
        } else if (UIManager.instance.changeRoadDirection)
        {//改变一格方块的方向（=＝）
            if (GlobalValue.skillCount[2] > 0)
            {
                refreshSkillCount(2);
                UIManager.instance.changeRoadDirection = false;
                int directionType = item.GetComponent<PlayingObject>().directionType;
                // Cycles 1→2→3→4→1, so 4 becomes 1 and 2 becomes 3.
                if (directionType > 3)
                {
                    directionType = 1;
                }
                else
                {
                    directionType++;
                }
                item.GetComponent<PlayingObject>().directionType = directionType;
                // The new value is stored before RoadDirection receives its difference from
                // SavedirectionType; for example, a new 3 with a saved 1 passes 2.
                item.GetComponentInParent<PlayingObject>().RoadDirection(directionType - item.GetComponent<PlayingObject>().SavedirectionType);//旋转消除
            }
        }
        else if (UIManager.instance.deleteOneLineRoad)
        {
            if (GlobalValue.skillCount[3] > 0)
            {////消除一整行的方块(=＝)
                refreshSkillCount(3);
                UIManager.instance.deleteOneLineRoad = false;
                // Clears every non-stone tile in the tapped tile's own column list and scores each
                // one as delLine.
                for (int i = 0; i < item.myColumnScript.playingObjectsScriptList.Count; i++)
                {
                    if (item.myColumnScript.playingObjectsScriptList[i] != null)
                    {
                        PlayingObject tempObj = (PlayingObject)item.myColumnScript.playingObjectsScriptList[i];
                        if (tempObj.objectType != ObjectType.Stone)
                        {
                            
                            tempObj.GetComponentInParent<PlayingObject>().brust = true;
                            tempObj.GetComponentInParent<PlayingObject>().RoadSetActive(false);
                            ScoreAction(tempObj, ToolTypes.delLine);
                        }
                    }
                }
            }
        }
        else if (UIManager.instance.deleteborderRoad)
        {//周围一圈(大圈)的方块 (*_*)
            if (GlobalValue.skillCount[4] > 0)
            {
                refreshSkillCount(4);
                UIManager.instance.deleteborderRoad = false;
                delRoundRoad(item);
            }
        }
        GameOperations.instance.AssignNeighbours();
    }

    /// <summary>
    /// Removes the tile and up to eight neighbours at column and index offsets of ±1, skipping
    /// stones and tiles with zero x scale, and scores each one as delSame.
    /// </summary>
    public void delRoundRoad(PlayingObject item)
    {
        ArrayList list = new ArrayList();
        int indexInColumn = item.indexInColumn;
        int indexOfColumn = 0;
        // Finds the tile's column by reference match; if nothing matches, indexOfColumn stays 0.
        for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
        {
            for (int j = 0; j < item.myColumnScript.playingObjectsScriptList.Count; j++)
            {
                if (ColumnManager.instance.gameColumns[i].playingObjectsScriptList[j] != null && item == ColumnManager.instance.gameColumns[i].playingObjectsScriptList[j])
                {
                    indexOfColumn = i;
                }
            }
        }
        // Neighbours are indexed directly at ±1, so the tile needs a column and a slot on each
        // side of it.
        if (ColumnManager.instance.gameColumns[indexOfColumn + 1].playingObjectsScriptList[indexInColumn] != null)
        {
            list.Add(ColumnManager.instance.gameColumns[indexOfColumn + 1].playingObjectsScriptList[indexInColumn]);
        }
        if (ColumnManager.instance.gameColumns[indexOfColumn + 1].playingObjectsScriptList[indexInColumn - 1] != null)
        {
            list.Add(ColumnManager.instance.gameColumns[indexOfColumn + 1].playingObjectsScriptList[indexInColumn - 1]);
        }
        if (ColumnManager.instance.gameColumns[indexOfColumn + 1].playingObjectsScriptList[indexInColumn + 1] != null)
        {
            list.Add(ColumnManager.instance.gameColumns[indexOfColumn + 1].playingObjectsScriptList[indexInColumn + 1]);
        }

        if (ColumnManager.instance.gameColumns[indexOfColumn].playingObjectsScriptList[indexInColumn + 1] != null)
        {
            list.Add(ColumnManager.instance.gameColumns[indexOfColumn].playingObjectsScriptList[indexInColumn + 1]);
        }
        if (ColumnManager.instance.gameColumns[indexOfColumn].playingObjectsScriptList[indexInColumn - 1] != null)
        {
            list.Add(ColumnManager.instance.gameColumns[indexOfColumn].playingObjectsScriptList[indexInColumn - 1]);
        }

        if (ColumnManager.instance.gameColumns[indexOfColumn - 1].playingObjectsScriptList[indexInColumn] != null)
        {
            list.Add(ColumnManager.instance.gameColumns[indexOfColumn - 1].playingObjectsScriptList[indexInColumn]);
        }
        if (ColumnManager.instance.gameColumns[indexOfColumn - 1].playingObjectsScriptList[indexInColumn - 1] != null)
        {
            list.Add(ColumnManager.instance.gameColumns[indexOfColumn - 1].playingObjectsScriptList[indexInColumn - 1]);
        }
        if (ColumnManager.instance.gameColumns[indexOfColumn - 1].playingObjectsScriptList[indexInColumn + 1] != null)
        {
            list.Add(ColumnManager.instance.gameColumns[indexOfColumn - 1].playingObjectsScriptList[indexInColumn + 1]);
        }

        // The tile itself goes in last and passes through the same stone and scale filters.
        list.Add(item);
        for (int j = 0; j < list.Count; j++)
        {
            if (((PlayingObject)list[j]).GetComponentInParent<PlayingObject>().objectType != ObjectType.Stone)
            {
                if (((PlayingObject)list[j]).GetComponentInParent<PlayingObject>().transform.localScale.x != 0)
                {
                    ((PlayingObject)list[j]).GetComponentInParent<PlayingObject>().brust = true;
                    ((PlayingObject)list[j]).GetComponentInParent<PlayingObject>().RoadSetActive(false);
                    ScoreAction((PlayingObject)list[j], ToolTypes.delSame);
                }
            }
        }
    }
}
