// Stand-in for the Unity engine: PlayerPrefs, kept as a JSON file in the save folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.json";
		static string _folder;
		static Dictionary<string, JValue> _values;

		internal static string Folder
		{
			get
			{
				if (_folder == null)
				{
					string env = Environment.GetEnvironmentVariable("LORRORIO_SAVE_DIR");
					SetFolder(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : env);
				}
				return _folder;
			}
		}

		internal static void SetFolder(string folder)
		{
			_folder = Path.GetFullPath(folder);
			Directory.CreateDirectory(_folder);
			Load();
		}

		internal static void Load()
		{
			string path = Path.Combine(Folder, FileName);
			_values = new Dictionary<string, JValue>();
			if (!File.Exists(path)) return;
			foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
				if (p.Value is JValue v) _values[p.Name] = v;
		}

		static Dictionary<string, JValue> Values { get { if (_values == null) Load(); return _values; } }

		static void Set(string key, JValue value) { Values[key] = value; Save(); }
		static JValue Get(string key, JTokenType type) => Values.TryGetValue(key, out JValue v) && v.Type == type ? v : null;

		public static void SetInt(string key, int value) => Set(key, new JValue(value));
		public static int GetInt(string key, int defaultValue) => Get(key, JTokenType.Integer) is JValue v ? (int)v : defaultValue;
		public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Get(key, JTokenType.String) is JValue v ? (string)v : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);

		/// <summary>Every change is written at once; Save writes again.</summary>
		public static void Save()
		{
			var o = new JObject();
			foreach (var p in Values) o[p.Key] = p.Value;
			File.WriteAllText(Path.Combine(Folder, FileName), o.ToString(Formatting.Indented));
		}
	}
}
