/*
 * Loads the tab-separated Resources table once in Awake, keyed by each row's first cell. Lookups
 * return the cell for the current or given language. A missing key returns the key itself, and an
 * unknown language name falls back to the first column after the key.
 */
using UnityEngine;
using System.Collections.Generic;

//多语言：Resources/Localization.txt 每行 key 英文 简体 繁体 日文 韩文（Tab分隔）
public class LocalizationService : MonoSingleton<LocalizationService>
{
	public string Localization = "English";

	private static readonly string[] languages = { "English", "Chinese", "ChineseTraditional", "Japan", "Korea" };
	private Dictionary<string, string[]> texts;

	void Awake()
	{
		texts = new Dictionary<string, string[]>();
		TextAsset table = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		foreach (string line in table.text.Split('\n'))
		{
			string[] cells = line.TrimEnd('\r').Split('\t');
			// Rows with fewer than six cells are skipped, and a later duplicate key replaces an
			// earlier one.
			if (cells.Length > languages.Length)
			{
				texts[cells[0]] = cells;
			}
		}
	}

	public string GetTextByKey(string key)
	{
		return GetTextByKeyWithLocalize(key, Localization);
	}

	public string GetTextByKey(string key, string arg)
	{
		return string.Format(GetTextByKey(key), arg);
	}

	public string GetTextByKeyWithLocalize(string key, string language)
	{
		string[] cells;
		if (!texts.TryGetValue(key, out cells))
		{
			return key;
		}
		return cells[1 + System.Math.Max(0, System.Array.IndexOf(languages, language))];
	}
}
