/*
 * Runs a loading screen: Start clears the bar and begins an async load of GlobalValue.wantGoScene,
 * and each physics step copies load progress into the bar fill and the light's position.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loadmanager : MonoBehaviour
{
    private GameObject root;
    private AsyncOperation async;
    private int i_process_value;

    public Image process;
    public Image light;
    private float posX;

    // Use this for initialization
    void Start()
    {
        process.fillAmount = 0f;

        posX = light.transform.localPosition.x;

        StartCoroutine(loadScene());
    }

    IEnumerator loadScene()
    {
        async = SceneManager.LoadSceneAsync(GlobalValue.wantGoScene);
        yield return async;
    }

    void FixedUpdate()
    {
        process.fillAmount = async.progress;
        i_process_value = (int)(async.progress * 100);

        // The light slides right from its starting x by 360 units at full progress, so 180 units
        // at half.
        light.transform.localPosition = new Vector3(posX + 360 * async.progress, 0, 0);
    }

}
