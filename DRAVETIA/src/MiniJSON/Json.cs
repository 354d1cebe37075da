/*
 * Parses JSON with System.Text.Json into plain dictionaries, lists and primitives, and writes such
 * objects back. This lets SDK code read replies without typed models.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace DRAVETIA.MiniJSON
{
	/// <summary>
	/// JSON to and from Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, bool, string and null.
	/// </summary>
	public static class Json
	{
		/// <summary>
		/// Invalid JSON gives null.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				// The document is disposed on leaving, so ToObject copies every value out first.
				using (JsonDocument document = JsonDocument.Parse(json))
					return ToObject(document.RootElement);
			}
			catch (JsonException)
			{
				// A syntax error gives null, the same as a JSON null, so callers cannot tell the
				// two apart.
				return null;
			}
		}

		internal static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj);
		}

		private static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dictionary[property.Name] = ToObject(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long number;
					// Integers that fit a long stay exact. Other numbers become double: 3 gives a
					// long, while 3.0 or 3.5 give a double.
					return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
