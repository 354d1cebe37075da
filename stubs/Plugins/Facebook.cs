// Stand-in for the Facebook SDK: initialisation with the settings' app id and the app-activation event.
using System;

namespace Facebook.Unity.Settings
{
	public static class FacebookSettings
	{
		public static string AppId { get; set; } = "";
	}
}

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		/// <summary>Without an app id in the settings the SDK stays uninitialised and onInit is not called.</summary>
		public static void Init(Action onInit = null)
		{
			if (string.IsNullOrEmpty(Settings.FacebookSettings.AppId)) {
				UnityEngine.Debug.LogError("FB.Init: no Facebook app id in FacebookSettings");
				return;
			}
			IsInitialized = true;
			onInit?.Invoke();
		}

		public static void ActivateApp()
		{
			if (!IsInitialized)
				UnityEngine.Debug.LogError("FB.ActivateApp: FB.Init() has not been called");
		}
	}
}
