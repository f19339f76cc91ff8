using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The localization table: tab-separated, a header row "KEY" followed by the language names, then
/// one row per key. The copy saved by a data download (TORVOROConst.localizableBytes) wins over the
/// one shipped in Resources. An empty cell falls back to the first language, a missing key to the
/// key itself.
/// </summary>
public class TORVOROLocalization
{
	public const string RESOURCE_PATH = "Data/Localization - Localization";

	public static string[] mLanguages = null;

	private static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	private static string mLanguage = null;
	private static int mLanguageIndex = 0;

	public static void loadLocalization()
	{
		string text = null;

		if (TORVOROConst.localizableBytes != null) {
			text = System.Text.Encoding.UTF8.GetString(TORVOROConst.localizableBytes);
		} else {
			TextAsset asset = Resources.Load<TextAsset>(RESOURCE_PATH);
			if (asset != null) {
				text = asset.text;
			}
		}

		if (text == null) {
			TORVOROBaseAbstract.e("No localization table");
			return;
		}

		string[] lines = text.Replace("\r\n", "\n").Split('\n');
		string[] header = lines[0].Split('\t');
		string[] languages = new string[header.Length - 1];
		System.Array.Copy(header, 1, languages, 0, languages.Length);

		Dictionary<string, string[]> dictionary = new Dictionary<string, string[]>();
		for (int i = 1; i < lines.Length; i++) {
			string[] cells = lines[i].Split('\t');
			if (cells[0].Length == 0) {
				continue;
			}

			string[] values = new string[languages.Length];
			for (int l = 0; l < values.Length && l + 1 < cells.Length; l++) {
				values[l] = cells[l + 1].Replace("\\n", "\n");
			}
			dictionary[cells[0]] = values;
		}

		mDictionary = dictionary;
		mLanguages = languages;
		TORVOROBaseAbstract.d("Localization loaded: " + dictionary.Count + " keys, " + languages.Length + " languages");

		if (mLanguage != null) {
			Set(mLanguage);
		}
	}

	/// <summary>
	/// A language the table lacks leaves the first one in use.
	/// </summary>
	public static void Set(string language)
	{
		mLanguage = language;
		mLanguageIndex = 0;

		if (mLanguages == null) {
			return;
		}

		int index = System.Array.IndexOf(mLanguages, language);
		if (index < 0) {
			TORVOROBaseAbstract.w("Language not in localization table: " + language);
			return;
		}

		mLanguageIndex = index;
	}

	public static string Get(string key)
	{
		string[] values;
		if (key == null || !mDictionary.TryGetValue(key, out values)) {
			return key;
		}

		string value = mLanguageIndex < values.Length ? values[mLanguageIndex] : null;
		if (string.IsNullOrEmpty(value)) {
			value = values[0];
		}

		return value ?? key;
	}
}
