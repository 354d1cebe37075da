// Stand-in for the Unity engine: UnityEngine.SceneManagement, with scenes the host registers as builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal Scene(string name) { this.name = name; }
		public string name { get; }
	}

	public static class SceneManager
	{
		internal static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
		internal static readonly List<string> _loaded = new List<string>();
		internal static string _building;


		/// <summary>Host: how the scene of that name is built (it creates the scene's objects).</summary>
		public static void Register(string name, Action build) => _builders[name] = build;

		/// <summary>The scene new objects join.</summary>
		internal static string Current => _building ?? (_loaded.Count > 0 ? _loaded[0] : "");

		public static Scene GetActiveScene() => new Scene(_loaded.Count > 0 ? _loaded[0] : "");

		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

		/// <summary>Single destroys every object not kept by DontDestroyOnLoad, then builds; the operation is done one frame later.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!_builders.TryGetValue(sceneName, out Action build))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
				return null;
			}
			if (mode == LoadSceneMode.Single)
			{
				Engine.DestroyAll(g => !g._dontDestroyOnLoad);
				_loaded.Clear();
			}
			_loaded.Remove(sceneName);
			_loaded.Add(sceneName);
			string outer = _building;
			_building = sceneName;
			try { build(); }
			finally { _building = outer; }
			return new AsyncOperation { _doneFrame = Time.frameCount + 1 };
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			if (!_loaded.Remove(sceneName)) return null;
			Engine.DestroyAll(g => g._scene == sceneName && !g._dontDestroyOnLoad);
			return new AsyncOperation { _doneFrame = Time.frameCount + 1 };
		}

		internal static void Reset() => _loaded.Clear();
	}
}
