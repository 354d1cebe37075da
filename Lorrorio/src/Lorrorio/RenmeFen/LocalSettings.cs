/*
 * Stores the player's local choices in PlayerPrefs. Booleans are stored as 1 or 0, and the
 * language is stored as the enum's name.
 */
namespace Lorrorio.RenmeFen {
using Lorrorio.Localization.Utils;
using UnityEngine;

public static class LocalSettings {
	private static readonly string _useSFXKey = "use_sfx";
	private static readonly string _useMusicKey = "use_music";
	private static readonly string _useRecordingKey = "use_recording";
	private static readonly string _useVibrationKey = "use_vibration";
	private static readonly string _languageKey = "locale";

	public static bool UseSFX {
		// Defaults to on. Any stored value other than 0 reads as true.
		get => PlayerPrefs.GetInt(_useSFXKey, 1) != 0;
		set => PlayerPrefs.SetInt(_useSFXKey, value ? 1 : 0);
	}

	public static bool UseMusic {
		get => PlayerPrefs.GetInt(_useMusicKey, 1) != 0;
		set => PlayerPrefs.SetInt(_useMusicKey, value ? 1 : 0);
	}

	public static bool UseRecording {
		// Unlike the other settings, this defaults to on only on Android and to off elsewhere.
		get => PlayerPrefs.GetInt(_useRecordingKey, Application.platform == RuntimePlatform.Android ? 1 : 0) != 0;
		set => PlayerPrefs.SetInt(_useRecordingKey, value ? 1 : 0);
	}

	public static bool UseVibration {
		get => PlayerPrefs.GetInt(_useVibrationKey, 1) != 0;
		set => PlayerPrefs.SetInt(_useVibrationKey, value ? 1 : 0);
	}

	public static SystemLanguage Language {
		get {
			SystemLanguage systemLanguage = Application.systemLanguage;
			// With nothing stored, the system language's own name is parsed. A stored string that
			// fails to parse also falls back to the system language.
			if (
				EnumUtils.TryParse(PlayerPrefs.GetString(_languageKey, systemLanguage.ToString()), true, out systemLanguage))
			{
				return systemLanguage;
			}

			return Application.systemLanguage;
		}
		set => PlayerPrefs.SetString(_languageKey, value.ToString());
	}
}
}
