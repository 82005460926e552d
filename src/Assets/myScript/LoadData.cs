/*
 * Marks LevelScene as the scene Loadmanager targets, then loads it at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadData : MonoBehaviour
{

    void Start()
    {
        GlobalValue.wantGoScene = "LevelScene";
        SceneManager.LoadScene("LevelScene");
    }

    void Awake()
    {
    }
}
