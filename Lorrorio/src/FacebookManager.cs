using Facebook.Unity;
using Facebook.Unity.Settings;

public class FacebookManager : IndestructibleSingletonBehaviour<FacebookManager>
{
	/// <summary>
	/// Activation is counted once the SDK is up, whether it was already or comes up now.
	/// </summary>
	public void Init()
	{
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}
		else
		{
			FB.Init(() =>
			{
				if (FB.IsInitialized)
				{
					FB.ActivateApp();
				}
			});
		}
	}

	public string GetFacebookAppId()
	{
		return FacebookSettings.AppId;
	}
}
