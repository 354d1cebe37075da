// Stand-in for the Unity engine: what the player does and scripts cannot (frames, input, pause, save folder).
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>One frame's unscaled time.</summary>
		public const float FrameTime = 1f / 30f;

		/// <summary>A fresh application: every object destroyed (OnDisable/OnDestroy run), time at 0, no input, PlayerPrefs reloaded.</summary>
		public static void Reset()
		{
			Engine.Reset();
			SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			AudioListener.pause = false;
			QualitySettings.vSyncCount = 1;
			Graphics.activeTier = GraphicsTier.Tier3;
			Social.Reset();
			PlayerPrefs.Load();
		}

		/// <summary>Where PlayerPrefs (a JSON file) and Application.persistentDataPath live.</summary>
		public static void SetDataPath(string folder) => PlayerPrefs.SetFolder(folder);

		public static void Frame() => Engine.Frame();

		/// <summary>A touch that begins in the next frame (and ends in the one after).</summary>
		public static void Touch(Vector2 screenPos) => Input.InjectTouch(screenPos);

		/// <summary>The key goes down and up in the next frame.</summary>
		public static void Key(KeyCode key) => Input.InjectKey(key);

		public static void ApplicationPause(bool paused) => Engine.SendToAll("OnApplicationPause", paused);
	}
}
