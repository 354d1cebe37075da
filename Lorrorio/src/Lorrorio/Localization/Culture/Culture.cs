namespace Lorrorio.Localization.Culture {

/// <summary>
/// ISO 639-1 codes of the languages the game offers; the strings file names its columns by them.
/// </summary>
public enum LanguageCode {
	EN,
	FR,
	IT,
	DE,
	ES,
	RU,
	ZH,
	TR,
	PT,
	KO,
	JA,
	AR,
	ID,
	HI
}

/// <summary>
/// ISO 3166-1 alpha-2 codes of each language's default country.
/// </summary>
public enum CountryCode {
	US,
	FR,
	IT,
	DE,
	ES,
	RU,
	CN,
	TR,
	BR,
	KR,
	JP,
	SA,
	ID,
	IN
}

public class CultureDefinition {
	public LanguageCode Language { get; }

	public CultureDefinition(LanguageCode language, CountryCode country) {
		Language = language;
	}
}
}
