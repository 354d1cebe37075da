/*
 * Drives the end-of-game leaderboard menu, showing the player's score and the time left on the
 * leaderboard period. Setup stores the just-finished score, and the first OnLoadScores callback
 * after it shows that stored score. Later callbacks show the loaded score. Showing the menu starts
 * the leaderboard controller, may pop up completed missions once per Setup, and formats the
 * countdown. ResultsCR counts the score up with sound, and hiding the menu stops it.
 */
using System;
using System.Collections;
using Lorrorio.Core;
using DRAVETIA;
using DRAVETIA.Leaderboard;

using UnityEngine;
using UnityEngine.UI;




public class MenuLeaderboard : Menu
{

	[SerializeField] Text _score = null;
	[SerializeField] Text _timeLeft = null;
	[SerializeField] GameObject _scoreCanvas;
	[SerializeField] GameObject _leaderboardCanvas;


	[SerializeField] float _xpAnimDelay = 0.5f, _pointAnimTime = 1;

	[SerializeField] LeaderboardController _leaderboardController;


	[SerializeField] SFXData _xpSFX;

	int _scoreNumber = 0;
	/// <summary>
	/// True between Setup and the next OnLoadScores, so that first callback keeps the local score
	/// instead of the loaded one.
	/// </summary>
	bool _keepSetupScore;
	bool _showMissionPopup;
	bool _animating;

	void OnEnable()
	{
		LeaderboardController.OnLoadScores += OnLoadScores;

	}

	void OnDisable()
	{
		LeaderboardController.OnLoadScores -= OnLoadScores;
	}

	public void Setup(int score)
	{
		_animating = false;
		_scoreNumber = score;
		_score.text = "";
		_score.enabled = true;
		_keepSetupScore = true;
		_showMissionPopup = CytaTo.Instance.Settings.Game.GetValueOrDefault<bool>("MissionsEnabled", true);

		int minGameCount = (int)CytaTo.Instance.Settings.Game.GetValueOrDefault<long>("EndGameInterstitialMinGameCount", 3);
		// The interstitial is offered once the player has more than three sessions or enough
		// games, e.g. session 2 with 3 games and a minimum of 3 passes.
		if (Profile.Instance.Data.SessionCount > 3 || Profile.Instance.Data.TotalGameCount >= minGameCount)
		{
			long adChance = CytaTo.Instance.Settings.Game.GetValueOrDefault<long>("EndGameInterstitialChance", 80L);
			AdsManager.Instance.ShowInterstitial("Game_Screen", (int)adChance);
		}

	}

	public void OnLoadScores(int playerScore, LeaderboardStatus leaderboardStatus)
	{
		// After this call, later loads show the loaded score.
		if (!_keepSetupScore)
		{
			_score.text = playerScore.ToString();
		}
		else
		{
			_score.text = _scoreNumber.ToString();
		}
		_keepSetupScore = false;
	}


	protected override void OnWillShow()
	{
		_leaderboardController.Setup(LeaderboardStatus.Submitted);
		_score.gameObject.SetActive(true);

		// The flag is cleared right after, so the popup appears at most once per Setup.
		if (MissionsManager.Instance.CompletedMissions() > 0 && _showMissionPopup)
		{
			FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupMissions);
		}
		_showMissionPopup = false;


		try
		{
			// Seconds become days, hours and minutes, e.g. 90061 seconds shows 1 day, 1 hour, 1
			// minute.
			var timeSpan = TimeSpan.FromSeconds(LeaderboardManager.Instance.GetConfigDataTimeLeft(_leaderboardController.setting.configId));
			_timeLeft.text = "txt_time_left_caps".Localize() + ":  " + "txt_time_days".Localize(timeSpan.Days).ToUpper() + "  " + "txt_time_hours".Localize(timeSpan.Hours).ToUpper() + "  " + "txt_time_minutes".Localize(timeSpan.Minutes).ToUpper();
		}
		catch (Exception e)
		{
			Debug.Log(e);
			_timeLeft.text = "";
		}


	}


	protected override void OnHidden()
	{
		// Clearing _animating ends a running ResultsCR loop on its next frame.
		_xpSFX.Stop();
		_animating = false;
	}

	IEnumerator ResultsCR(int endPoints, float time)
	{
		// Waits until no other count-up runs and this menu is on screen.
		while (_animating || !FlowManager.Instance.IsCurrentMenu(this))
			yield return null;

		_animating = true;

		yield return new WaitForSeconds(_xpAnimDelay);

		_xpSFX.Play();

		var duration = new Duration(time);

		while (_animating && !duration.IsDone())
		{

			// Pauses the count while another menu covers this one.
			while (!FlowManager.Instance.IsCurrentMenu(this))
				yield return null;



			float p = duration.GetProgress01();

			// The shown value goes from 0 to endPoints with progress p, rounded down.
			int pts = Mathf.FloorToInt(Mathfx.Hermite(0, endPoints, p));
			_score.text = pts.ToString();

			yield return null;
		}

		_xpSFX.Stop();

		// Sets the exact final value, also when the loop stopped early.
		_score.text = endPoints.ToString();
		_animating = false;
	}

	public void GoToMain()
	{
		FlowManager.Instance.SwitchMenu(FlowManager.Instance.MenuMain);

	}

	public void ShareHighScore()
	{
		// Shares whatever the score label currently shows.
		string message = "txt_everyplay_content".Localize(_score.text);
		string linkUrl = CytaTo.Instance.Settings.Game.GetValueOrDefault<string>("ShareLinkURL");
		string appId = FacebookManager.Instance.GetFacebookAppId();
		NativeShare.Share(message, linkUrl: linkUrl, subject: Application.productName, mimeType: "text/html", chooserTitle: "Select sharing app", chooserAppId: appId);
	}

	public void Restart()
	{
		FlowManager.Instance.MenuGameModes.Play(GameModeType.Weekly);
	}

}
