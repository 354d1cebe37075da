/*
 * Drives the main menu. On start, it either blocks the app behind a required-update popup or
 * directly sets up the first game or a saved game in progress. Each time it shows, it sets up the
 * XP and high-score displays and may offer the IAP popup or request notification permission.
 * SkipGameStartAd is read by the game-modes menu and cleared whenever a game is set up.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using Lorrorio.GMF.Flow;
using Lorrorio.Core;

public class MenuMain : Menu
{
	[SerializeField]
	private UIXPIndicator _uiXPIndicator;
	[SerializeField]
	private UIHighScoreIndicator _uiHighScoreIndicator;

	private GameConfig _gc;
	private bool _didShowOfferIAP;
	private bool _didShowUpdatePopup;

	[SerializeField]
	private UnityEngine.Color _mustPopupBackgroundColor;

	public bool SkipGameStartAd {
		get;
		set;
	}

	private bool _showMustPopup
	{
		get
		{
			return DRAVETIA.Core.SingletonBehaviour<DRAVETIA.CytaTo>.Instance.Settings.CheckVersion() == DRAVETIA.Settings.VersionStatus.MUST_UPDATE;
		}
	}

	private bool _showShouldPopup
	{
		get
		{
			return DRAVETIA.Core.SingletonBehaviour<DRAVETIA.CytaTo>.Instance.Settings.CheckVersion() == DRAVETIA.Settings.VersionStatus.SHOULD_UPDATE;
		}
	}

	protected override void OnAwake()
    {
		// The menu starts hidden when a saved game will be resumed or the profile is new, because
		// Start launches a game directly in those cases.
		if (Profile.Instance.Data.GameInProgress.Valid || Profile.Instance.IsNew)
		{
			UIState.OnStart = UIState.ActionOnStart.HideImmediate;
		} else
		{
			UIState.OnStart = UIState.ActionOnStart.Show;
		}
    }

    private void Start()
    {
		// A MUST_UPDATE status returns before music or any game starts.
		if (_showMustPopup)
		{
			StartCoroutine(ShowPopupMust());
			return;
		}

		MusicPlayer.Instance.Play(1f, 0.5f);

		// _didShowUpdatePopup is set inside the coroutine, so the optional update prompt appears
		// at most once per instance.
		if (_showShouldPopup && !_didShowUpdatePopup)
		{
			StartCoroutine(ShowPopupShould());
		}

		if (Profile.Instance.IsNew)
		{
			FlowManager.Instance.MenuGameModes.SetupGame(GameModeType.Normal);
		} else
		{
			GameInProgress gip = Profile.Instance.Data.GameInProgress;
			if (gip.Valid)
			{
				FlowManager.Instance.MenuGameModes.SetupGame(gip.GameModeType);
			}
		}
    }

	override protected void OnWillShow()
	{
		ProfileData pData = Profile.Instance.Data;
		int highScore = pData.MaxHighScore;

		// Players below the FtueGameCountGameSimplified game count see neither indicator. The high
		// score shows only when it is above 0.
		if (pData.TotalGameCount >= LiveBalancingManager.Instance.Data.FtueGameCountGameSimplified)
		{
			_uiXPIndicator.gameObject.SetActive(true);
			_uiXPIndicator.Setup(pData.XP);
			if (highScore > 0)
			{
				_uiHighScoreIndicator.gameObject.SetActive(true);
				_uiHighScoreIndicator.SetScore(highScore, true, 1f);
			}
		} else {
			_uiXPIndicator.gameObject.SetActive(false);
			_uiHighScoreIndicator.gameObject.SetActive(false);
		}

		base.OnWillShow();
	}

	protected override void OnShown()
	{
		bool minSessionsReached = Profile.Instance.Data.SessionCount >= LiveBalancingManager.Instance.Data.AdsData.SessionMinimumPopupIAP;
		// A frequency of 0 qualifies every session; with a frequency of 3, sessions 3, 6 and 9
		// qualify once the minimum is met. _didShowOfferIAP limits the offer to once per instance.
		bool offerSession = LiveBalancingManager.Instance.Data.AdsData.SessionFrequencyPopupIAP == 0 || Profile.Instance.Data.SessionCount % LiveBalancingManager.Instance.Data.AdsData.SessionFrequencyPopupIAP == 0;
		if (!Profile.Instance.Data.RemovedAds && !_didShowOfferIAP && minSessionsReached && offerSession )
		{
			_didShowOfferIAP = true;
			StartCoroutine(WaitAndShowPopup());
		}

		if (Profile.Instance.Data.TotalGameCount >= LiveBalancingManager.Instance.Data.NotificationsPromptMinGames && !Profile.Instance.Data.NotificationPrompted && !Profile.Instance.Data.NotificationEnabled)
		{
			Debug.Log("Requestiong Notifications persmissions");
			RemoteNotificationsManager.Instance.PromptForPushNotifications((bool success) => {
				Profile.Instance.Data.NotificationEnabled = success;
			});
			// The prompted flag is set right away rather than in the callback, so the request is
			// not repeated on later shows, whatever its result.
			Profile.Instance.Data.NotificationPrompted = true;
		}
	}

	public void ClickPlayButton()
	{
		// Early players skip mode selection and start a Normal game directly.
		if (Profile.Instance.Data.TotalGameCount >= LiveBalancingManager.Instance.Data.FtueGameCountGameSimplified)
		{
			FlowManager.Instance.SwitchMenu(FlowManager.Instance.MenuGameModes);
		} else {
			FlowManager.Instance.MenuGameModes.SetupGame(GameModeType.Normal);
		}
	}

	public void ShowFB ()
	{
		Application.OpenURL("https://www.facebook.com/RenmeFen/");
	}

	public void ShowTwitter()
	{
		Application.OpenURL("https://twitter.com/RenmeFen");
	}

	public void GoToSettings ()
	{
		FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupSettings);
	}

	public void GoToStore()
	{
		string storeUrl = "https://www.renmefen.com";
		storeUrl = "market://details?id=com.renmefen.laps";
		Application.OpenURL(storeUrl);
	}

	public void ShowLeaderboards()
	{
		SocialManager.Instance.ShowLeaderboards();
	}

	private void Update()
	{
		// Escape quits the app only when this menu is the current one.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (FlowManager.Instance.IsCurrentMenu(this))
			{
				Debug.Log("QUIT");
				Application.Quit();
			}
		}
	}

	IEnumerator WaitAndShowPopup()
	{
		// The offer popup opens one frame after OnShown.
		yield return new WaitForFrames(1);
		FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupOfferIAP);
	}

	IEnumerator ShowPopupMust()
	{
		yield return new WaitForFrames(1);
		PopupPrompt prompt = FlowManager.Instance.PopupPrompt;
		PromptButton.PromptButtonData updateBtn = new PromptButton.PromptButtonData()
		{
			Caption = "txt_update_caps",
			OnClick = () => GoToStore()
		};
		// Both the close action and the only button open the store.
		prompt.Setup("txt_updaterequired_caps", "txt_mustupdate_desc", () => GoToStore(), null, _mustPopupBackgroundColor, updateBtn);
		FlowManager.Instance.ShowPopup(prompt);
	}

	IEnumerator ShowPopupShould()
	{
		_didShowUpdatePopup = true;
		yield return new WaitForFrames(1);
		PopupPrompt prompt = FlowManager.Instance.PopupPrompt;
		PromptButton.PromptButtonData updateBtn = new PromptButton.PromptButtonData()
		{
			Caption = "txt_update_caps",
			OnClick = () => {
				FlowManager.Instance.HidePopup();
				GoToStore();
			}
		};
		PromptButton.PromptButtonData laterBtn = new PromptButton.PromptButtonData()
		{
			Caption = "txt_remindmelater",
			OnClick = () => FlowManager.Instance.HidePopup()
		};
		prompt.Setup("txt_updateavailable_caps", "txt_shouldupdate_desc", () => FlowManager.Instance.HidePopup(), updateBtn, laterBtn);
		FlowManager.Instance.ShowPopup(prompt);
	}
}
