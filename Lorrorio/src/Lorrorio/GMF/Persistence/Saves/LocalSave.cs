namespace Lorrorio.GMF.Persistence.Saves {
using System.IO;
using UnityEngine;

/// <summary>
/// Text files in Application.persistentDataPath, one per save name.
/// </summary>
public static class LocalSave {
	private static string PathOf(string name) => Path.Combine(Application.persistentDataPath, name);

	public static bool Exists(string name) {
		return File.Exists(PathOf(name));
	}

	public static string Read(string name) {
		return File.ReadAllText(PathOf(name));
	}

	/// <summary>
	/// Writes to a temporary file first, so an interrupted write leaves the previous save whole.
	/// </summary>
	public static void Write(string name, string text) {
		string path = PathOf(name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path + ".tmp", text);
		File.Move(path + ".tmp", path, true);
	}
}
}
