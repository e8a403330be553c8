/*
 * Maps the device's language, as Unity reports it, to an upper-case two-letter code string through
 * a single switch. Several languages share a code, and any language not listed falls back to
 * English. There is no state, so the method can be called at any time.
 */
using UnityEngine;

public class LanguageHelper
{
	public static string Get2LetterISOCodeFromSystemLanguage ()
	{
		SystemLanguage sysLanguage = Application.systemLanguage;

		// Default result: any SystemLanguage value with no case below, such as Hindi, keeps "EN".
		string result = "EN";
		switch (sysLanguage)
		{
		case SystemLanguage.Afrikaans:
			result = "AF";
			break;
		case SystemLanguage.Arabic:
			result = "AR";
			break;
		case SystemLanguage.Basque:
			result = "EU";
			break;
		case SystemLanguage.Belarusian:
			result = "BY";
			break;
		case SystemLanguage.Bulgarian:
			result = "BG";
			break;
		case SystemLanguage.Catalan:
			result = "CA";
			break;
		// All three Chinese variants give the same "ZH", so a caller cannot tell simplified from
		// traditional.
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.ChineseTraditional:
			result = "ZH";
			break;
		case SystemLanguage.Czech:
			result = "CS";
			break;
		case SystemLanguage.Danish:
			result = "DA";
			break;
		case SystemLanguage.Dutch:
			result = "NL";
			break;
		case SystemLanguage.English:
			result = "EN";
			break;
		case SystemLanguage.Estonian:
			result = "ET";
			break;
		case SystemLanguage.Faroese:
			result = "FO";
			break;
		case SystemLanguage.Finnish:
			result = "FI";
			break;
		case SystemLanguage.French:
			result = "FR";
			break;
		case SystemLanguage.German:
			result = "DE";
			break;
		case SystemLanguage.Greek:
			result = "EL";
			break;
		case SystemLanguage.Hebrew:
			result = "IW";
			break;
		case SystemLanguage.Hungarian:
			result = "HU";
			break;
		case SystemLanguage.Icelandic:
			result = "IS";
			break;
		case SystemLanguage.Indonesian:
			result = "IN";
			break;
		case SystemLanguage.Italian:
			result = "IT";
			break;
		case SystemLanguage.Japanese:
			result = "JA";
			break;
		case SystemLanguage.Korean:
			result = "KO";
			break;
		case SystemLanguage.Latvian:
			result = "LV";
			break;
		case SystemLanguage.Lithuanian:
			result = "LT";
			break;
		case SystemLanguage.Norwegian:
			result = "NO";
			break;
		case SystemLanguage.Polish:
			result = "PL";
			break;
		case SystemLanguage.Portuguese:
			result = "PT";
			break;
		case SystemLanguage.Romanian:
			result = "RO";
			break;
		case SystemLanguage.Russian:
			result = "RU";
			break;
		case SystemLanguage.SerboCroatian:
			result = "SH";
			break;
		case SystemLanguage.Slovak:
			result = "SK";
			break;
		case SystemLanguage.Slovenian:
			result = "SL";
			break;
		case SystemLanguage.Spanish:
			result = "ES";
			break;
		case SystemLanguage.Swedish:
			result = "SV";
			break;
		case SystemLanguage.Thai:
			result = "TH";
			break;
		case SystemLanguage.Turkish:
			result = "TR";
			break;
		case SystemLanguage.Ukrainian:
			result = "UK";
			break;
		// Unknown is set to "EN" explicitly, which matches the default above.
		case SystemLanguage.Unknown:
			result = "EN";
			break;
		case SystemLanguage.Vietnamese:
			result = "VI";
			break;
		}
		return result;
	}
}
