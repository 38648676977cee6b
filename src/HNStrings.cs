using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts the game shows, by key. They come from the table Resources/strings_CODE.txt of the
/// player's language (plain "KEY=text" lines, "\n" for a line break, '#' starts a comment line);
/// a language without a table uses the English one. A key missing from the table reads as the key.
/// </summary>
public static class HNStrings
{
	private const string DEFAULT_LANGUAGE_CODE = "en";

	private static Dictionary<string, string> texts;

	public static string Get(HNString key)
	{
		return Get(key.ToString());
	}

	public static string Get(string key)
	{
		if (texts == null)
		{
			Load(UserContext.GetUserLanguage());
		}
		string text;
		if (key != null && texts.TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	public static void Load(string languageCode)
	{
		TextAsset table = Resources.Load("strings_" + languageCode) as TextAsset;
		if (table == null && languageCode != DEFAULT_LANGUAGE_CODE)
		{
			table = Resources.Load("strings_" + DEFAULT_LANGUAGE_CODE) as TextAsset;
		}
		texts = new Dictionary<string, string>();
		if (table == null)
		{
			HNDebug.LogWarning("[HNStrings] No strings table for language " + languageCode);
			return;
		}
		foreach (string rawLine in table.text.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			int separator = line.IndexOf('=');
			if (line.StartsWith("#") || separator <= 0)
			{
				continue;
			}
			texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", "\n");
		}
	}
}
