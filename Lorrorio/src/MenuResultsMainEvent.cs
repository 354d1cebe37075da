/*
 * Drives the end-of-game results screen, so Setup must run before the menu is shown. Setup stores
 * the game config and results, sets the XP bar to its pre-game value, writes the fuse, streak and
 * laps scores, and may request an interstitial. OnWillShow then picks the leaderboard by game
 * mode, sets which play, restart or fee icon is visible, and starts ResultsCR to count up the
 * score and XP. OnShown offers either the rating prompt or the missions popup, and the remaining
 * public methods handle sharing, restarting and navigation.
 */
using System.Collections;
using DRAVETIA;
using DRAVETIA.Core.Extensions;
using DRAVETIA.Leaderboard;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class MenuResultsMainEvent : Menu
{
	[SerializeField]
	private Text _score;
	
	[SerializeField]
	private UIXPIndicator _uiXPIndicator;
	
	[SerializeField]
	private float _xpAnimDelay;
	
	[SerializeField]
	private float _pointAnimTime;
	
	[SerializeField]
	private SFXData _xpSFX;

	[SerializeField]
	private GameObject _playButtonIcon;

	[SerializeField]
	private GameObject _restartButtonIcon;


	[SerializeField] 
	private CurrencyDisplay _feeButtonIcon;
	
	[SerializeField]
	private RectTransform _xpHelpPopupRectPrefab;
	
	[SerializeField]
	private LeaderboardController _leaderboardController;
	[SerializeField]
	private LeaderboardController _leaderboardControllerWinter;

	[SerializeField]
	private Text _fuseScore;

	[SerializeField]
	private Text _streakScore;

	[SerializeField]
	private Text _lapsPoints;
    

	private GameConfig _gc;
	private GameResults _gr;
	
	private bool _animating;
	private bool _showMissionPopup;

	private ProfileData pData;
	private LiveBalancingData lbData;

	public void Setup(GameConfig gc, GameResults gr)
	{
		_gc = gc;
		_gr = gr;
		_animating = false;

		_score.text = "0";
		// Profile XP already includes this game's gain, so subtracting _gr.XP gives the start
		// value. For example, profile XP 1200 with 150 earned starts the bar at 1050.
		_uiXPIndicator.Setup(Profile.Instance.Data.XP - _gr.XP);

		pData = Profile.Instance.Data;
		lbData = LiveBalancingManager.Instance.Data;

		// The missions popup stays enabled unless the game settings set MissionsEnabled to false.
		_showMissionPopup =
			DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("MissionsEnabled", true);
		
		_fuseScore.text = gr.FuseScore.ToString();
		_streakScore.text = gr.StreakScore.ToString();
		_lapsPoints.text = gr.LapsScore.ToString();
		
		// An interstitial is requested once more than 3 sessions have been played or the total
		// game count reaches the configured minimum, which defaults to 3. The chance from
		// settings, default 80, is passed along.
		var gamecount = (int)DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("EndGameInterstitialMinGameCount", 3L);
		
		if (Profile.Instance.Data.SessionCount > 3 ||
		    Profile.Instance.Data.TotalGameCount >= gamecount)
		{
			var chance = DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("EndGameInterstitialChance", 80L);
			AdsManager.Instance.ShowInterstitial("Game_Screen", (int)chance);
		}
	}
	
	protected override void OnWillShow()
	{
		if (_gc.GameModeData.Type == GameModeType.Special)
		{
			_leaderboardControllerWinter.Setup(LeaderboardStatus.Live);
		}
		else
		{
			_leaderboardController.Setup(LeaderboardStatus.Live);	
		}


		_leaderboardController.gameObject.SetActive(true);

		SetButtonStatus();
		
		// Animates the score from 0 to _gr.Score and the XP from the pre-game value to the current
		// profile XP over _pointAnimTime seconds.
		StartCoroutine(ResultsCR(_gr.Score, Profile.Instance.Data.XP - _gr.XP, Profile.Instance.Data.XP, _pointAnimTime));
		base.OnWillShow();
	}

	private void SetButtonStatus()
	{
		// The fee icon shows the winter entry fee from settings (default 10 soft currency) and
		// appears only in Special mode. Weekly shows the restart icon and Tutorial shows the play
		// icon, so any other mode shows none of the three.
		var entryFee = (int)DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("WinterEventEntryFee", 10L);
		this._feeButtonIcon.Set(Currency.soft, entryFee);
		this._feeButtonIcon.gameObject.SetActive(_gc.GameModeData.Type == GameModeType.Special);
		_restartButtonIcon.SetActive(_gc.GameModeData.Type == GameModeType.Weekly);
		_playButtonIcon.SetActive(_gc.GameModeData.Type == GameModeType.Tutorial);	

	}
	
	protected override void OnShown()
	{
		// The rating prompt needs four things: the game is not rated yet, at least RateMinGames
		// games have been played, and either no prompt was shown before (LastRateGameCount 0) or
		// RateGameInterval games have passed. For example, with interval 10 and last prompt at
		// game 5, it returns at game 15. The missions popup is offered only when the rating prompt
		// is not.
		if(!pData.isRatedGame() && pData.TotalGameCount >= lbData.RateMinGames &&
		   (pData.LastRateGameCount == 0 || pData.TotalGameCount - pData.LastRateGameCount >= lbData.RateGameInterval))
		{
			// Records the game count of this prompt so the interval is measured from it.
			pData.LastRateGameCount = pData.TotalGameCount;
			RateGameFacade.ShowRateGame("txt_prompt_rate_title", "txt_prompt_rate_msg", "txt_rate_ok", "txt_rate_later", "txt_rate_never");
		} else if (MissionsManager.Instance.CompletedMissions() > 0 && _showMissionPopup) {
			FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupMissions);
		}

		_xpSFX.Stop();
		base.OnShown();
	}

	protected override void OnHidden()
	{
		_xpSFX.Stop();
		_animating = false;
	}

	private IEnumerator ResultsCR(int endPoints, int startXP, int endXP, float time)
	{
		// OnHidden clears this flag, and the loop below checks it before each step.
		_animating = true;
		
		yield return new WaitForSeconds(_xpAnimDelay);
		
		_xpSFX.Play();
		
		Duration duration = new Duration(time);
		// While another menu is current, the inner loop waits frame by frame, so the texts are not
		// touched until this menu is in front again.
		while (_animating && !duration.IsDone())
		{
			while (!FlowManager.Instance.IsCurrentMenu(this))
			{
				yield return null;
			}

			// The same progress value drives both the score text and the XP bar, so they move in
			// step.
			float p = duration.GetProgress01();
			int pts = Mathf.FloorToInt(Mathfx.Hermite(0, endPoints, p));
			_score.text = pts.ToString();
			_uiXPIndicator.SetXP(Mathf.FloorToInt(Mathfx.Hermite(startXP, endXP, p)));

			yield return null;
		}
		
		_xpSFX.Stop();
		// The exact score is written after the loop because the floored eased values can end below
		// endPoints or the loop can stop early.
		_score.text = endPoints.ToString();
		_animating = false;
	}
	
	public void ShowFB()
	{
		Application.OpenURL("https://www.facebook.com/ExampleGamesStudio/");
	}
		
	public void ShowTwitter()
	{
		Application.OpenURL("https://twitter.com/ExampleGamesStudio");
	}

	public void GoToXPHelp()
	{
		// The prompt closes through HidePopup both from its button and from its dismiss callback,
		// and shows the content of _xpHelpPopupRectPrefab.
		PopupPrompt popup = FlowManager.Instance.PopupPrompt;

		PromptButton.PromptButtonData okButton = new PromptButton.PromptButtonData()
		{
				Caption = "txt_gotit",
				OnClick = FlowManager.Instance.HidePopup
		};
		
		popup.Setup("txt_prompt_xplevel_title", "txt_prompt_xplevel_msg", FlowManager.Instance.HidePopup, _xpHelpPopupRectPrefab, okButton);
		FlowManager.Instance.ShowPopup(popup);
	}

	public void GoToMain()
	{
		FlowManager.Instance.GameHud.SetBG(GameModeType.Any);
		FlowManager.Instance.SwitchMenu(FlowManager.Instance.MenuMain);
	}

	public void ShareHighScore()
	{
		// The share text is the localized message formatted with the score. The link comes from
		// settings and the subject is the app's product name.
		string msg = "txt_everyplay_content".Localize(_gr.Score);
		string link = DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault<string>("ShareLinkURL");

		string fbAppId = SingletonBehaviour<FacebookManager>.Instance.GetFacebookAppId();

		string subject = Application.productName;
		NativeShare.Share(msg, null, link, subject, "text/html", true, "Select sharing app", fbAppId);
		
	}

	public void Restart()
	{
		// Any mode other than Special replays as Weekly. Special goes through the winter event's
		// play handler, which charges or waives the entry fee.
		if (_gc.GameModeData.Type != GameModeType.Special)
		{
			FlowManager.Instance.MenuGameModes.Play(GameModeType.Weekly);
		}
		else
		{
			FlowManager.Instance.MenuWinterEvent.OnClickPlay();
		}
	}

	public void RestartWinter()
	{
		FlowManager.Instance.MenuWinterEvent.OnClickPlay();
	}

	public void OnLoadScores(int playerScore)
	{
		// Keeps the first three entries visible and hides the rest, then activates the player's
		// own entry if one exists.
		LeaderboardEntryBase[] entries = _leaderboardController.root.GetComponentsInChildren<LeaderboardEntryBase>();
		LeaderboardEntryPlayer player = _leaderboardController.root.GetComponentInChildren<LeaderboardEntryPlayer>();

		for (int i = 0; i < entries.Length; i++)
		{
			if (i > 2)
			{
				entries[i].gameObject.SetActive(false);
			}
		}
		
		if(player == null) return;
		
		player.gameObject.SetActive(true);
	}

	public void GoToStore()
	{
		FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupStore);
	}
}
