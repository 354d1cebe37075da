namespace Lorrorio.Localization.Utils {
using System;

public static class EnumUtils {
	/// <summary>
	/// Parses a member name (or number) of T; false, with default(T), when it names no member.
	/// </summary>
	public static bool TryParse<T>(string text, bool ignoreCase, out T value) where T : struct, Enum {
		if (Enum.TryParse(text, ignoreCase, out value) && Enum.IsDefined(typeof(T), value)) {
			return true;
		}
		value = default(T);
		return false;
	}
}
}
