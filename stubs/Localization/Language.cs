// Stand-in for M2H Localization's Language and LanguageCode: the current language among the game's
// codes, and its strings read from data/Languages.txt next to the program (tab-separated: a header
// line "KEY" then one column per language code, then one line per key).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>The game's language codes; ToString() gives the two-letter code.</summary>
public enum LanguageCode
{
	EN, FR, ES, RU, DE, TR, IT, ZH, QU, KO, PT, JA, TH
}

public static class Language
{
	const LanguageCode DefaultLanguage = LanguageCode.EN;

	static LanguageCode deviceLanguage = DefaultLanguage;
	static LanguageCode current = DefaultLanguage;
	static bool switched;

	// key -> (language column -> text); read on first use
	static Dictionary<string, Dictionary<LanguageCode, string>> strings;
	static HashSet<LanguageCode> columns;

	/// <summary>Where the strings are read from; the build copies Localization/ to data/ beside the program.</summary>
	internal static string FilePath = Path.Combine(AppContext.BaseDirectory, "data", "Languages.txt");

	/// <summary>Back to the device's language, with the strings read again from the file.</summary>
	internal static void Reset()
	{
		switched = false;
		current = deviceLanguage;
		strings = null;
		columns = null;
	}

	public static LanguageCode CurrentLanguage()
	{
		return switched ? current : deviceLanguage;
	}

	/// <summary>Switches to the language of that code; an unknown code, or one the file has no
	/// column for, falls back to English.</summary>
	public static void SwitchLanguage(string langCode)
	{
		Load();
		LanguageCode code = DefaultLanguage;
		string trimmed = langCode == null ? "" : langCode.Trim();
		bool known = IsCode(trimmed) && Enum.TryParse(trimmed, true, out code);
		if (!known || !columns.Contains(code))
		{
			Debug.Log("Language: '" + langCode + "' is not an available language, using " + DefaultLanguage);
			code = DefaultLanguage;
		}
		current = code;
		switched = true;
	}

	/// <summary>The text of the key in the current language; a missing key logs a line and gives "".</summary>
	public static string Get(string key)
	{
		Load();
		Dictionary<LanguageCode, string> texts;
		if (key == null || !strings.TryGetValue(key, out texts))
		{
			Debug.Log("Language: no string for key '" + key + "'");
			return "";
		}
		LanguageCode code = CurrentLanguage();
		string text;
		if (texts.TryGetValue(code, out text) && text.Length > 0) return text;
		if (texts.TryGetValue(DefaultLanguage, out text) && text.Length > 0)
		{
			Debug.Log("Language: key '" + key + "' has no " + code + " text, using " + DefaultLanguage);
			return text;
		}
		Debug.Log("Language: key '" + key + "' has no " + code + " text");
		return "";
	}

	/// <summary>Two letters (Enum.TryParse alone would take a number too).</summary>
	static bool IsCode(string s)
	{
		return s.Length == 2 && char.IsLetter(s[0]) && char.IsLetter(s[1]);
	}

	static void Load()
	{
		if (strings != null) return;
		strings = new Dictionary<string, Dictionary<LanguageCode, string>>();
		columns = new HashSet<LanguageCode>();
		if (!File.Exists(FilePath))
		{
			Debug.Log("Language: no language file at " + FilePath);
			return;
		}
		string[] lines = File.ReadAllLines(FilePath);
		if (lines.Length == 0) return;
		string[] header = lines[0].TrimEnd('\r').Split('\t');
		LanguageCode?[] columnCodes = new LanguageCode?[header.Length];
		for (int i = 1; i < header.Length; i++)
		{
			LanguageCode code;
			if (IsCode(header[i].Trim()) && Enum.TryParse(header[i].Trim(), true, out code))
			{
				columnCodes[i] = code;
				columns.Add(code);
			}
		}
		for (int n = 1; n < lines.Length; n++)
		{
			string line = lines[n].TrimEnd('\r');
			if (line.Trim().Length == 0) continue;
			string[] cells = line.Split('\t');
			Dictionary<LanguageCode, string> texts = new Dictionary<LanguageCode, string>();
			for (int i = 1; i < cells.Length && i < columnCodes.Length; i++)
			{
				if (columnCodes[i].HasValue) texts[columnCodes[i].Value] = cells[i];
			}
			strings[cells[0]] = texts;
		}
	}
}
