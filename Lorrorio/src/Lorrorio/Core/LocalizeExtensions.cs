namespace Lorrorio.Core {
using Strings = Lorrorio.Localization.Localization;

public static class LocalizeExtensions {
	/// <summary>
	/// The key's string in the current language, formatted with args ({0}, {1}…). A key with no
	/// string shows as the key itself; a null key gives "".
	/// </summary>
	public static string Localize(this string key, params object[] args) {
		string text = Strings.Get(key ?? "");
		return args != null && args.Length > 0 ? string.Format(text, args) : text;
	}
}
}
