using Lorrorio.Core;
using UnityEngine;

public static class RateGameFacade
{
    public static void ShowRateGame(string titleKey, string msgKey, string okKey, string laterKey, string neverKey)
    {
        ShowRateGamePopup(titleKey, msgKey, okKey, laterKey, neverKey);
    }

    private static void ShowRateGamePopup(string titleKey, string msgKey, string okKey, string laterKey, string neverKey)
    {
        PopupPrompt popup = FlowManager.Instance.PopupPrompt;
        PromptButton.PromptButtonData okButton = new PromptButton.PromptButtonData()
        {
            Caption = okKey,
            OnClick = () =>
            {
                FlowManager.Instance.HidePopup();

                RateActionNow();
            }
        };
        PromptButton.PromptButtonData laterButton = new PromptButton.PromptButtonData()
        {
            Caption = laterKey,
            OnClick = () =>
            {
                FlowManager.Instance.HidePopup();
            }
        };
        PromptButton.PromptButtonData neverButton = new PromptButton.PromptButtonData()
        {
            Caption = neverKey,
            OnClick = () =>
            {
                RateActionNever();

                FlowManager.Instance.HidePopup();
            }
        };

        popup.Setup(titleKey, msgKey, FlowManager.Instance.HidePopup, okButton, laterButton, neverButton);
        FlowManager.Instance.ShowPopup(popup);
    }

    public static void RateActionNow()
    {
        ProfileData pData = Profile.Instance.Data;

        string url = "renmefen.comx";

#if UNITY_ANDROID
            url = "market://details?id=com.renmefen.laps";
#elif UNITY_IOS
            url = "";
#endif
        Application.OpenURL(url);

        pData.RatedGame = true;
        pData.RateGameVersion = Application.version;
    }

	public static void RateActionNever()
	{
        ProfileData pData = Profile.Instance.Data;
        pData.RatedGame = true;
        pData.RateGameVersion = Application.version;
    }
}
