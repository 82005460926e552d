/*
 * Runs a language-choice panel: a button passes a language name, which plays the click sound, sets
 * the shared LocalizationService language, has SettingManager refresh, then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeLanguageManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void closeObject()
    {
        gameObject.SetActive(false);
    }

    public void changeLangeClick(string language)
    {
        SoundController.Instance.PlaySound(SoundController.SOUND_TYPE.CLICK);

        MonoSingleton<LocalizationService>.Instance.Localization = language;

        SettingManager.instance.updateLanguage();

        gameObject.SetActive(false);
    }
}
