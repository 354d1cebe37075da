/*
 * Static events that link systems without direct references. Each Trigger method raises its event
 * only when it has subscribers, so raising one with no listeners does nothing. CytaToLoader
 * subscribes to the load and save profile events, and TimeManager raises OnTimeScale.
 */
namespace Lorrorio.RenmeFen
{
	using System;

	public static class SystemEvents
	{
		/// <summary>
		/// Carries the purchase data and whether the purchase succeeded.
		/// </summary>
		public static event Action<IAPData, bool> OnPurchaseComplete;
		public static event Action                OnTimeScale;
		public static event Action                OnProfileDataChange;
		/// <summary>
		/// Both profile events carry the profile as a JSON string.
		/// </summary>
		public static event Action<string>        OnLoadProfile;
		public static event Action<string>        OnSaveProfile;

		public static void TriggerOnPurchaseComplete(IAPData data, bool success)            { if (OnPurchaseComplete != null) OnPurchaseComplete(data, success); }
		public static void TriggerOnTimeScale()                                             { if (OnTimeScale != null) OnTimeScale(); }
		public static void TriggerOnProfileDataChange()                                     { if (OnProfileDataChange != null) OnProfileDataChange(); }
		public static void TriggerOnLoadProfile(string jsonProfile)                         { if (OnLoadProfile != null) OnLoadProfile(jsonProfile); }
		public static void TriggerOnSaveProfile(string jsonProfile)                         { if (OnSaveProfile != null) OnSaveProfile(jsonProfile); }
	}
}
