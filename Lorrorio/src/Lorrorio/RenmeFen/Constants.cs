/*
 * Shared compile-time values: a key string, a default pool size, audio attenuation bounds and the
 * game's external web and store addresses. It also holds a far-away vector for objects kept out of
 * view.
 */
namespace Lorrorio.RenmeFen
{
	using UnityEngine;

	public static class Constants
	{
		public const string EncryptionKey = "YOUR_ENCRYPTION_KEY";

		/// <summary>
		/// Pool size used where a caller needs no other value.
		/// </summary>
		public const int    DefaultPoolSize        = 4;
		/// <summary>
		/// Lower and upper bounds of an audio attenuation range, with 0 as the top.
		/// </summary>
		public const float  MinAudioAttenuation    = -80;
		public const float  MaxAudioAttenuation    = 0;

		public const string FBUrl                 = "https://www.facebook.com/ExampleStudio/";
		public const string TwitterUrl            = "https://twitter.com/ExampleStudio";
		public const string AppleStoreURL         = "itms-apps://itunes.apple.com/app/id0000000000";
		public const string GoogleStoreURL        = "market://details?id=com.examplestudio.laps";
		public const string AppleMoreGamesURL     = "https://itunes.apple.com/developer/example-studio/id0000000000";
		public const string GoogleMoreGamesURL    = "https://play.google.com/store/apps/dev?id=0000000000000000000";
		/// <summary>
		/// Holds a mail address rather than a web address, despite the URL suffix.
		/// </summary>
		public const string SupportURL            = "support@examplestudio.example";
		public const string TermsOfServiceURL     = "http://examplestudio.example/en/terms-of-service.html";
		public const string PrivacyPolicyURL      = "http://examplestudio.example/en/privacy-policy.html";
		public const string WebsiteURL            = "http://examplestudio.example/";

		/// <summary>
		/// Static and not readonly, so code can reassign it. Each read copies the struct.
		/// </summary>
		public static Vector3 OutOfWorldVector = new Vector3(-1000f, -1000f, -1000f);
	}
}
