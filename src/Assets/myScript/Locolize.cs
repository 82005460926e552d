/*
 * Gives UI buttons one parameterless method per language; each sets the shared LocalizationService
 * language to a fixed name, without the sound or panel handling ChangeLanguageManager adds.
 */
using UnityEngine;

public class Locolize : MonoBehaviour 
{
	// Use this for initialization
	void Start () {

	}
	
	public void English()
	{
		MonoSingleton<LocalizationService>.Instance.Localization = "English";

    }

    public void Chinese()
    {
		MonoSingleton<LocalizationService>.Instance.Localization = "Chinese";
	}

    public void ChineseTraditional()
    {
		MonoSingleton<LocalizationService>.Instance.Localization = "ChineseTraditional";
	}

	public void Japan()
	{
		MonoSingleton<LocalizationService>.Instance.Localization = "Japan";
	}

	public void Korea()
	{
		MonoSingleton<LocalizationService>.Instance.Localization = "Korea";
    }
}
