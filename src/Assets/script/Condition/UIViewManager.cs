/*
 * Opens the power and store screens and adjusts GAui slide animations; Awake publishes the
 * instance that the HUD code calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class UIViewManager : MonoBehaviour
{
    public static UIViewManager instance;
    public GameObject PowerGameUI;
    public GameObject StoreGameUI;
    public int OpenType;

    // Use this for initialization
    void Start()
    {

    }

    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PowerClick(int type)
    {
        // Disables level sliding before showing the power screen; type is passed on to
        // PowerManager.
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        LevelGameManager.instance.canSlide = false;
        PowerGameUI.gameObject.SetActive(true);
        PowerManager.instance.showObject(type);
    }

    #region GameView UI
    public void moveViewUpPos(GAui view)
    {
        // Puts every in and out position at y 900, so the view enters and leaves from above;
        // moveViewDownPos does the same at -900.
        view.m_MoveIn.BeginPos.y = 900;
        view.m_MoveIn.Position.y = 900;
        view.m_MoveOut.Position.y = 900;
        view.m_MoveOut.EndPos.y = 900;
    }

    public void moveViewDownPos(GAui view)
    {
        view.m_MoveIn.BeginPos.y = -900;
        view.m_MoveIn.Position.y = -900;
        view.m_MoveOut.Position.y = -900;
        view.m_MoveOut.EndPos.y = -900;
    }

    public void CloseGamePlayUI(GAui view, GAui background)
    {
        view.MoveOut(GUIAnimSystem.eGUIMove.FromUIBottom);
        background.Anim_Out_Fade();
    }

    public void StoreClick(int ViewType)
    {
        
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);
        // Sliding is disabled only when OpenType is 1; OpenType and the view type both go to
        // StoreManager.
        if (OpenType == 1)
        {
            LevelGameManager.instance.canSlide = false;
        }
        StoreGameUI.gameObject.SetActive(true);
        StoreManager.instance.showObject(OpenType, ViewType);
    }
    #endregion
}
