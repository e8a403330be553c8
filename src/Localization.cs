using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The texts of the current language, read from the JSON table Resources/texts/&lt;lang&gt;; English
/// is used where no table exists for the device language, and a missing key gives the key itself.
/// </summary>
public class Localization
{
	private static Localization _instance;
	private Dictionary<string, string> texts = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (_instance == null)
			{
				ResetLanguage(GetDeviceLang(), true);
			}
			return _instance;
		}
	}

	public static string GetDeviceLang()
	{
		return LanguageHelper.Get2LetterISOCodeFromSystemLanguage();
	}

	public static void ResetLanguage(string lang, bool force)
	{
		if (_instance != null && !force)
		{
			return;
		}
		TextAsset table = Resources.Load<TextAsset>("texts/" + lang.ToLower());
		if (table == null)
		{
			table = Resources.Load<TextAsset>("texts/en");
		}
		_instance = new Localization();
		_instance.texts = JsonSerializer.Deserialize<Dictionary<string, string>>(table.text);
	}

	public string GetTextByKey(string key)
	{
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}

	public static string GetText(string key)
	{
		return instance.GetTextByKey(key);
	}
}
