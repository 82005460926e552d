using UnityEngine;

public class MeteorObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D col)
	{
				// Only untagged colliders are burst and scored, so tagged ones such as
				// StoneBoundary are left alone.
				if(col.gameObject.tag == "Untagged")
		{
				col.GetComponentInParent<PlayingObject>().brust = true;
		       PutPenguinObject.instance.ScoreAction (col.GetComponentInParent<PlayingObject>(), ToolTypes.normal);
			   col.GetComponentInParent<PlayingObject>().RoadSetActive(false);
				}
	}
}
