namespace Lorrorio.Localization {
using Lorrorio.Localization.Culture;
using UnityEngine;

public static class LocUtils {
	/// <summary>
	/// The game's language for a system language: both Chinese scripts give ZH, Unknown gives HI
	/// (the settings' Hindi button stores Unknown), a language the game lacks gives EN.
	/// </summary>
	public static LanguageCode GetDefaultLanguageCode(this SystemLanguage language) {
		switch (language) {
			case SystemLanguage.French: return LanguageCode.FR;
			case SystemLanguage.Italian: return LanguageCode.IT;
			case SystemLanguage.German: return LanguageCode.DE;
			case SystemLanguage.Spanish: return LanguageCode.ES;
			case SystemLanguage.Russian: return LanguageCode.RU;
			// All three Chinese values give ZH, so the two scripts are not told apart.
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional: return LanguageCode.ZH;
			case SystemLanguage.Turkish: return LanguageCode.TR;
			case SystemLanguage.Portuguese: return LanguageCode.PT;
			case SystemLanguage.Korean: return LanguageCode.KO;
			case SystemLanguage.Japanese: return LanguageCode.JA;
			case SystemLanguage.Arabic: return LanguageCode.AR;
			case SystemLanguage.Indonesian: return LanguageCode.ID;
			case SystemLanguage.Unknown: return LanguageCode.HI;
			// Any system language without a case above gives EN; Dutch, for example, gives EN.
			default: return LanguageCode.EN;
		}
	}

	/// <summary>
	/// The default country for a language: ZH gives CN, PT gives BR, AR gives SA, HI gives IN; EN
	/// and any other value give US.
	/// </summary>
	public static CountryCode GetDefaultCountryCode(this LanguageCode language) {
		switch (language) {
			case LanguageCode.FR: return CountryCode.FR;
			case LanguageCode.IT: return CountryCode.IT;
			case LanguageCode.DE: return CountryCode.DE;
			case LanguageCode.ES: return CountryCode.ES;
			case LanguageCode.RU: return CountryCode.RU;
			case LanguageCode.ZH: return CountryCode.CN;
			case LanguageCode.TR: return CountryCode.TR;
			case LanguageCode.PT: return CountryCode.BR;
			case LanguageCode.KO: return CountryCode.KR;
			case LanguageCode.JA: return CountryCode.JP;
			case LanguageCode.AR: return CountryCode.SA;
			case LanguageCode.ID: return CountryCode.ID;
			case LanguageCode.HI: return CountryCode.IN;
			default: return CountryCode.US;
		}
	}
}
}
