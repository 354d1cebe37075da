// Stand-in for the OneSignal push SDK: initialisation and the push permission prompt; no push ever arrives.
// Test switch: OneSignal.UserAcceptsPush (default false) is the answer the person gives to the prompt.
using System.Collections.Generic;

public class OSNotificationOpenedResult { }

public class OneSignal
{
	public enum OSInFocusDisplayOption { Notification }
	public delegate void NotificationOpened(OSNotificationOpenedResult result);
	public delegate void PromptForPushNotificationsUserResponse(bool accepted);

	/// <summary>Test switch: whether the person allows notifications when prompted.</summary>
	public static bool UserAcceptsPush;

	public static OSInFocusDisplayOption inFocusDisplayType { set { } }

	public class UnityBuilder
	{
		public UnityBuilder Settings(Dictionary<string, bool> settings) => this;
		public UnityBuilder HandleNotificationOpened(NotificationOpened handler) => this;
		public void EndInit() { }
	}

	public static UnityBuilder StartInit(string appID) => new UnityBuilder();

	public static void SendTag(string key, string value) { }

	public static void ClearOneSignalNotifications() { }

	public static void PromptForPushNotificationsWithUserResponse(PromptForPushNotificationsUserResponse callback)
	{
		System.Console.WriteLine($"[push] allow notifications? {(UserAcceptsPush ? "allowed" : "not allowed")}");
		callback?.Invoke(UserAcceptsPush);
	}
}
