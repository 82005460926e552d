/*
 * Holds particle prefabs behind a static instance set in Awake, for spawning explosions.
 */
using UnityEngine;

public class GamePrefabs : MonoBehaviour
{
	
	public static GamePrefabs instance;

    public GameObject bombParticles;
	public GameObject ExplosionParticles;

	void Awake ()
	{
		instance = this;
	}
	

}
