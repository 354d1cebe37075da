/*
 * Sets up OneSignal push notifications with the automatic permission prompt turned off, so the
 * prompt appears only when PromptForPushNotifications is called. Init also tags the user with the
 * id from DRAVETIA.CytaTo, shows notifications while the app is in focus, and clears those already
 * delivered.
 */
using UnityEngine;
using Lorrorio.Core;

public class RemoteNotificationsManager : IndestructibleSingletonBehaviour<RemoteNotificationsManager>
{
	// OneSignal Calls

	public void Init(string notificationKey)
	{
        OneSignal.UnityBuilder OSBuilder = OneSignal.StartInit(notificationKey).Settings(new System.Collections.Generic.Dictionary<string, bool>() { { "kOSSettingsAutoPrompt", false } }).HandleNotificationOpened(OnNotificationOpened);
        OSBuilder.EndInit();

        OneSignal.SendTag("fr_user_id", DRAVETIA.CytaTo.Instance.GetCytaToUserId());
        
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
        OneSignal.ClearOneSignalNotifications();
	}

    public void PromptForPushNotifications(OneSignal.PromptForPushNotificationsUserResponse callback)
    {
        OneSignal.PromptForPushNotificationsWithUserResponse(callback);
    }

	static void OnNotificationOpened(OSNotificationOpenedResult result)
	{
	}
}
