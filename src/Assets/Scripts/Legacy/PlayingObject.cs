/*
 * One board piece. It knows its column and index, its type and whether it is brust. RoadSetActive
 * shrinks the piece and reports condition codes to UIManager from its type and the fish or special
 * overlays of its cell. DestroyMe clears the fish, peels one special layer and removes the piece
 * after 1 s. Stones and meteors react to a StoneBoundary trigger: stones burst at once, meteors
 * fly off after 0.5 s, and both end in GameOperations.AssignNeighbours to rerun the board check.
 */
using UnityEngine;
using System.Collections;

public class PlayingObject : MonoBehaviour
{
	public ObjectType objectType;

	//column functions
	internal ColumnScript myColumnScript;
	internal int indexInColumn;
	public bool isTraced;
	public bool brust;
	public PlayingObject [] adjacentItems;

	public int directionType;
	public int SavedirectionType;
	public bool Rotate = false;

	public bool isSelected;
	public int itemId;
	public Vector3 initialScale;
	internal GameObject specialObjectToForm;
	public GameObject[] monsterEye;
	private bool isDestroyed;

	void  Awake ()
	{
		transform.localScale = new Vector3 (1, 1, 1);

		// Scale is forced to 1 before it is saved as initialScale.
		initialScale = transform.localScale;

	}

	void  Start ()
	{
		itemId = GetInstanceID();
		int directionType = Random.Range (0, 6);
		adjacentItems = new PlayingObject[4];


		// Any monsterAnimation argument other than 1 sets the resting eye state.
		if(this.objectType==ObjectType.Monster)
		{
			monsterAnimation(2);
		}
	}

	public void RoadDirection(int direction)
    {

		// z rotation is 90 degrees per step: direction 3 turns to 270 over 0.3 s.
		iTween.RotateTo(this.gameObject,new Vector3(1,1,90*direction),0.3f);
	}

    public void RoadSetActive(bool active)
    {
        // The piece always shrinks to zero over 0.5 s; active only drives the overlays below.
        iTween.ScaleTo(gameObject, Vector3.zero, 0.5f);

        if(this.objectType == ObjectType.Ice)
		UIManager.instance.updateCondition(6);
		else if(this.objectType==ObjectType.Stone)
		UIManager.instance.updateCondition(7);
		else
		UIManager.instance.updateCondition(directionType);

		// With a special array, the fish toggles only where the special slot is 0; without one,
		// wherever fishAvailability is 1. Both report code 5.
		if(myColumnScript.specialAvailability!=null)
		{
        
        if ((myColumnScript.specialAvailability [indexInColumn] == 0) && (null != myColumnScript.fishAvailability) && (myColumnScript.fishAvailability [indexInColumn] == 1)) {
			((GameObject)myColumnScript.fishObjects[indexInColumn]).gameObject.SetActive(active);
			UIManager.instance.updateCondition(5);
		}}
		else if(null != myColumnScript.fishAvailability && myColumnScript.fishAvailability [indexInColumn] == 1)
		{
			((GameObject)myColumnScript.fishObjects[indexInColumn]).gameObject.SetActive(active);
			UIManager.instance.updateCondition(5);
		}
		// Slot 2 toggles only the overlay's first child, slot 1 the whole overlay; both spawn
		// jelly particles and report code 8.
		if(null != myColumnScript.specialAvailability && myColumnScript.specialAvailability [indexInColumn] == 2)
		{
			((GameObject)myColumnScript.specialObjects[indexInColumn]).transform.GetChild(0).gameObject.SetActive(active);
			Instantiate(GameManager.instance.jellyParticles,transform.position,Quaternion.identity);
			UIManager.instance.updateCondition(8);	
		}else if(null != myColumnScript.specialAvailability && myColumnScript.specialAvailability [indexInColumn] == 1)
		{
			((GameObject)myColumnScript.specialObjects[indexInColumn]).gameObject.SetActive(active);
			Instantiate(GameManager.instance.jellyParticles,transform.position,Quaternion.identity);
			UIManager.instance.updateCondition(8);	
		}

		if(this.objectType == ObjectType.Monster)
		{
			UIManager.instance.updateCondition(9);	
		}
	}

    internal void SelectMe ()
    {
        isSelected = true;
    }

    internal void UnSelectMe ()
    {
        isSelected = false;
    }

    internal void DestroyMe ()
    {
        // isDestroyed makes repeat calls no-ops.
        if (isDestroyed)
        {
            return;
        }
        if(null != myColumnScript.specialAvailability)
		{
			if (myColumnScript.specialAvailability [indexInColumn] == 0 && null != myColumnScript.fishAvailability)
				


			{
				Destroy ((GameObject)myColumnScript.fishObjects [indexInColumn]);
				myColumnScript.fishAvailability [indexInColumn] = 0;
			}
		}
		else if(null != myColumnScript.fishAvailability)
		{
			Destroy ((GameObject)myColumnScript.fishObjects [indexInColumn]);
			myColumnScript.fishAvailability [indexInColumn] = 0;
		}

		if(null != myColumnScript.specialAvailability)
		{
			// Special overlays peel in two steps: 2 becomes 1 by removing child 0, and 1 becomes 0
			// by removing the overlay. A slot at 2 takes two DestroyMe calls.
			if (myColumnScript.specialAvailability [indexInColumn] == 2) {
				myColumnScript.specialAvailability [indexInColumn]=1;
				Destroy (((GameObject)myColumnScript.specialObjects [indexInColumn]).transform.GetChild (0).gameObject);
				
				
			} else if (myColumnScript.specialAvailability [indexInColumn] == 1) {
				myColumnScript.specialAvailability [indexInColumn]=0;
				Destroy ((GameObject)myColumnScript.specialObjects [indexInColumn]);
				
			}
		}
		isDestroyed = true;
		// One second lets the 0.5 s shrink finish before the object goes.
		Invoke("Dest",1.0f);
    }
	
	void Dest()
	{
		   Destroy(this.gameObject);
	}

	void OnTriggerEnter2D(Collider2D col)
	{
        if(this.objectType == ObjectType.Stone)
        {
            // The brust guard makes this run once. isStoneClick routes the next refill through the
            // stone end check.
            if(col.gameObject.tag == "StoneBoundary" && !brust)
            {
                this.RoadSetActive(false);
                brust = true;
				GameManager.instance.isBusy = true;
				PutPenguinObject.instance.stoneScore(this);
				GlobalValue.isStoneClick = true;
				GameOperations.instance.AssignNeighbours();
            }
        }
        else if(this.objectType == ObjectType.Meteor)
        {
            if(col.gameObject.tag == "StoneBoundary" && !brust)
            {
				// brust is set at once so further triggers during the 0.5 s delay are ignored.
				brust=true;
			 
				GameManager.instance.isBusy = true;
				Invoke("MeteorFly",0.5f);
				
				
            }
        }


	}
	
	void MeteorFly()
	{
		this.RoadSetActive(false);
				// The prefab takes this piece's local position and, with worldPositionStays false,
				// keeps it in the shared parent; it moves up 6 with cubic ease-in and returns to
				// AnimationEnd here.
				GameObject temp = Instantiate(GameManager.instance.meterorFlyPrefab,this.gameObject.transform.localPosition,Quaternion.identity);
				temp.transform.SetParent(this.transform.parent, false);
				Hashtable hash = new Hashtable(); //创建一个新的实例 
				hash.Add("y",6);
				hash.Add("easeType","easeInCubic");//绑定淡入类型的字符串 
				hash.Add("oncomplete", "AnimationEnd"); 		
				hash.Add ("oncompleteparams", temp);
				hash.Add ("oncompletetarget",this.gameObject);
				iTween.MoveBy(temp,hash);
	}
	
	void AnimationEnd(GameObject obj) 
	{ 
		       // The null test also covers a fly object already destroyed; the board check runs
		       // either way.
		       if (obj) 
				{
				Destroy(obj);
				}
				GameOperations.instance.AssignNeighbours();
				
				
		}

	public void monsterAnimation(int type)
	{
		// Type 1 swaps the eyes for one second, then changeType restores them.
		if(type==1)
		{
		monsterEye[0].SetActive(false);
		monsterEye[1].SetActive(true);
		Invoke("changeType",1.0f);
		}
		else
		{
		monsterEye[0].SetActive(true);
		monsterEye[1].SetActive(false);
		}
	}

	void changeType()
	{
	monsterEye[0].SetActive(true);
		monsterEye[1].SetActive(false);
	}
}
