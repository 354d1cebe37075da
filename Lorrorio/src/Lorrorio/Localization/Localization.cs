namespace Lorrorio.Localization {
using System;
using System.Collections.Generic;
using System.Text;
using Lorrorio.Localization.Culture;
using Lorrorio.Localization.Utils;

/// <summary>
/// The game's strings by key and language. The strings file is UTF-8 tab-separated text: a header
/// row "key", then LanguageCode names (EN, FR…), then one row per key; "\n" in a cell is a line
/// break.
/// </summary>
public static class Localization {
	private static readonly Dictionary<LanguageCode, Dictionary<string, string>> _strings = new Dictionary<LanguageCode, Dictionary<string, string>>();
	private static LanguageCode? _fallback;
	private static CultureDefinition _culture = new CultureDefinition(LanguageCode.EN, CountryCode.US);

	/// <summary>
	/// Raised when the culture is set, so shown texts can render again.
	/// </summary>
	public static event Action OnCultureChanged;

	public static CultureDefinition Culture {
		get => _culture;
		set {
			_culture = value;
			OnCultureChanged?.Invoke();
		}
	}

	/// <summary>
	/// Adds a strings file's keys, replacing keys already loaded. The first language column of the
	/// first file loaded is the fallback for strings a language lacks. Columns that name no
	/// LanguageCode are skipped; the name only labels the file in warnings.
	/// </summary>
	public static void Load(byte[] bytes, string name) {
		string[] lines = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF').Split('\n');
		string[] header = lines[0].TrimEnd('\r').Split('\t');
		LanguageCode?[] columns = new LanguageCode?[header.Length];
		for (int c = 1; c < header.Length; c++) {
			if (EnumUtils.TryParse(header[c].Trim(), true, out LanguageCode code)) {
				columns[c] = code;
				_fallback = _fallback ?? code;
			} else {
				UnityEngine.Debug.LogWarning($"Localization {name}: unknown language column '{header[c]}'");
			}
		}

		for (int l = 1; l < lines.Length; l++) {
			string[] cells = lines[l].TrimEnd('\r').Split('\t');
			if (cells[0].Length == 0) {
				continue;
			}
			for (int c = 1; c < cells.Length && c < columns.Length; c++) {
				if (columns[c] is LanguageCode code) {
					if (!_strings.TryGetValue(code, out Dictionary<string, string> table)) {
						_strings[code] = table = new Dictionary<string, string>();
					}
					table[cells[0]] = cells[c].Replace("\\n", "\n");
				}
			}
		}
	}

	/// <summary>
	/// The key's string in the current language, else in the fallback language, else the key.
	/// </summary>
	public static string Get(string key) {
		string text;
		if (Find(_culture.Language, key, out text) || (_fallback is LanguageCode fallback && Find(fallback, key, out text))) {
			return text;
		}
		return key;
	}

	private static bool Find(LanguageCode language, string key, out string text) {
		text = null;
		return _strings.TryGetValue(language, out Dictionary<string, string> table)
			&& table.TryGetValue(key, out text) && text.Length > 0;
	}
}
}
