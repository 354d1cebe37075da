using System;
using System.Collections.Generic;
using System.Globalization;

namespace DRAVETIA.Core.Extensions
{
	public static class DictionaryExtensions
	{
		public static T GetValueOrDefault<T>(this IDictionary<string, object> dictionary, string key)
		{
			return GetValueOrDefault(dictionary, key, default(T));
		}

		/// <summary>
		/// Converts what JSON gives (long, double, bool, string) to T; a missing key, a null or a value that does not
		/// convert gives defaultValue.
		/// </summary>
		public static T GetValueOrDefault<T>(this IDictionary<string, object> dictionary, string key, T defaultValue)
		{
			object value;
			if (dictionary == null || !dictionary.TryGetValue(key, out value) || value == null)
				return defaultValue;
			if (value is T)
				return (T)value;
			try
			{
				return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}
	}
}
