/*
 * Keeps its object alive across scene loads through DontDestroyOnLoad.
 */
using UnityEngine;

public class BgMusic : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	void Awake()
	{
		DontDestroyOnLoad (this);
	}
}
