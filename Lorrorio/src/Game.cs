using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs one round: builds the mode's board, starts the launcher once the grid is filled, keeps the
/// running game saved, offers to keep playing when the round is lost and settles the results.
/// </summary>
[RequireComponent(typeof(ProgressMonitor))]
public class Game : MonoBehaviour
{
	[SerializeField] private Ball _ballPrefab;
	[SerializeField] private Sprite _adPopupBtnSprite;
	[SerializeField] private float _keepPlayingTime = 5f;

	private ProgressMonitor _progressMonitor;
	private GameConfig _gc;
	private GameObject _board;
	private Grid _grid;
	private Launcher _launcher;
	private float _startTime;
	private bool _playing;
	private bool _offering;
	private bool _launching;

	public int SessionGameCount { get; private set; }

	private void Awake()
	{
		_progressMonitor = GetComponent<ProgressMonitor>();
	}

	private void OnEnable()
	{
		GameEvents.OnLauncherStart += OnLauncherStart;
		GameEvents.OnLauncherOver += OnLauncherOver;
		GameEvents.OnLauncherReady += OnLauncherReady;
		GameEvents.OnGameSkip += OnGameSkip;
	}

	private void OnDisable()
	{
		GameEvents.OnLauncherStart -= OnLauncherStart;
		GameEvents.OnLauncherOver -= OnLauncherOver;
		GameEvents.OnLauncherReady -= OnLauncherReady;
		GameEvents.OnGameSkip -= OnGameSkip;
	}

	public void Setup(GameConfig gc)
	{
		SessionGameCount++;

		_gc = gc;
		_startTime = Time.time;
		_playing = true;
		_offering = false;

		if (_board != null)
		{
			Destroy(_board);
		}

		_board = Instantiate(GameBoardDatabase.Instance.GetGameBoard(gc.GameModeData.GameBoardType));
		_grid = _board.GetComponentInChildren<Grid>();
		_launcher = _board.GetComponentInChildren<Launcher>();

		_grid.Setup(gc, _ballPrefab);
		// Endless modes do not count laps, so they show no lap marker.
		_launcher.Setup(_ballPrefab, !gc.Endless);

		_progressMonitor.PrepareGrid(_grid);
		_progressMonitor.Setup(gc);

		FlowManager.Instance.SwitchMenu(FlowManager.Instance.GameHud);

		GameEvents.TriggerOnGameStart(gc);
		UpdateGameInProgress(true);

		StartCoroutine(FillCR());
	}

	private IEnumerator FillCR()
	{
		_grid.Fill();
		while (_grid.Animating)
		{
			yield return null;
		}

		_launcher.Activate();
	}

	/// <summary>
	/// Writes the running game into the profile and saves it, so a game left mid-way resumes after a
	/// restart.
	/// </summary>
	public void UpdateGameInProgress(bool valid)
	{
		GameInProgress gip = Profile.Instance.Data.GameInProgress;
		GameModeData gmd = _gc.GameModeData;

		gip.Valid = valid;
		gip.GameModeType = gmd.Type;
		gip.Endless = _gc.Endless;
		gip.UsedKeepPlaying = _gc.UsedKeepPlaying;
		gip.UsedKeepPlayingAmount = _gc.UsedKeepPlayingAmount;
		gip.Score = _progressMonitor.Score;
		gip.Laps = _progressMonitor.Laps;
		gip.Multiplier = _progressMonitor.Multiplier;
		gip.MultiplierTimer = _progressMonitor.MultiplierTimer;
		gip.CurrentBallDataIdx = gmd.GetBallDataIdx(_launcher.CurrentBall);
		gip.NextBallDataIdx = gmd.GetBallDataIdx(_launcher.NextBall);
		_grid.FillGridBallDataIdx(gip.GridBallDataIdx);
		gip.GameStats = _gc.GameStats;

		Profile.Instance.SaveLocal();
	}

	/// <summary>
	/// Laps below zero end a round in modes that count laps; they are checked each frame because
	/// laps run down while the launcher circles. The back key hides the keep-playing offer without
	/// its refuse action, which refuses it all the same.
	/// </summary>
	private void Update()
	{
		if (_offering && !FlowManager.Instance.IsCurrentPopup(FlowManager.Instance.PopupTimedPrompt))
		{
			GameOver();
		}
		else if (_playing && !_offering && !_gc.Endless && _progressMonitor.Laps < 0)
		{
			RoundLost();
		}
	}

	private void OnLauncherStart()
	{
		_launching = true;
	}

	private void OnLauncherOver()
	{
		_launching = false;
		if (!_playing)
		{
			return;
		}

		if (_grid.IsBorderFull())
		{
			RoundLost();
		}
		else
		{
			UpdateGameInProgress(true);
		}
	}

	/// <summary>
	/// The launcher holds its next ball only after a launch is over, so the game is saved again then.
	/// </summary>
	private void OnLauncherReady()
	{
		if (_playing)
		{
			UpdateGameInProgress(true);
		}
	}

	private void OnGameSkip()
	{
		if (_playing)
		{
			GameOver();
		}
	}

	private void RoundLost()
	{
		if (_gc.UsedKeepPlayingAmount < LiveBalancingManager.Instance.Data.AdsData.KeepPlayingMaxRetries)
		{
			OfferKeepPlaying();
		}
		else
		{
			GameOver();
		}
	}

	/// <summary>
	/// Refusing, or letting the timer run out, ends the game; the ad is skipped once rewarded ads are
	/// removed.
	/// </summary>
	private void OfferKeepPlaying()
	{
		_offering = true;

		PopupTimedPrompt popup = FlowManager.Instance.PopupTimedPrompt;
		Action refuse = () =>
		{
			FlowManager.Instance.HidePopup();
			GameOver();
		};
		PromptButton.PromptButtonData yesBtn = new PromptButton.PromptButtonData()
		{
			Caption = "txt_keepplaying_yes",
			Sprite = _adPopupBtnSprite,
			ShowHighlight = true,
			OnClick = () =>
			{
				popup.CancelTimer();
				if (Profile.Instance.Data.AreRewardedAdsRemoved())
				{
					FlowManager.Instance.HidePopup();
					KeepPlaying();
					return;
				}

				AdsManager.Instance.ShowRewardedVideo("rewarded_keepplaying", (bool success) =>
				{
					FlowManager.Instance.HidePopup();
					if (success)
					{
						KeepPlaying();
					}
					else
					{
						GameOver();
					}
				});
			}
		};
		PromptButton.PromptButtonData noBtn = new PromptButton.PromptButtonData()
		{
			Caption = "txt_keepplaying_no",
			OnClick = refuse
		};

		popup.Setup("txt_keepplaying_title", _keepPlayingTime, refuse, yesBtn, noBtn);
		FlowManager.Instance.ShowPopup(popup);
	}

	private void KeepPlaying()
	{
		_gc.UsedKeepPlaying = true;
		_gc.UsedKeepPlayingAmount++;

		GameEvents.TriggerOnKeepPlaying();
		_grid.ConsumeBorderBalls();

		_offering = false;
		UpdateGameInProgress(true);

		// The border empties slot by slot; the save holds it consumed already, so a game closed
		// meanwhile resumes without it.
		int consume = _gc.GameModeData.KeepPlayingBorderConsume;
		for (int i = 0; i < _grid.Slots.Length && consume > 0; i++)
		{
			if (_grid.Slots[i].IsBorder(consume - 1))
			{
				Profile.Instance.Data.GameInProgress.GridBallDataIdx[i] = -1;
			}
		}
		Profile.Instance.SaveLocal();
	}

	private void GameOver()
	{
		_playing = false;
		_offering = false;

		ProfileData pd = Profile.Instance.Data;
		GameModeData gmd = _gc.GameModeData;
		GameModeState gms = pd.GameModeStates.Find(x => x.GameModeType == gmd.Type);
		int score = _progressMonitor.Score;

		// Today's high score starts again on a new day.
		if (gms.TodayTimeStamp.Date != DateTime.Today)
		{
			gms.TodayHighScore = 0;
		}
		gms.TodayTimeStamp = DateTime.Now;

		GameResults gr = new GameResults();
		gr.Score = score;
		gr.Duration = Mathf.RoundToInt(Time.time - _startTime);
		gr.NewHighScore = score > gms.LifetimeHighScore;
		gr.NewTodayHighScore = score > gms.TodayHighScore;
		gr.AverageScoreDelta = score - gms.GetAverageScore();
		gr.XP = score;

		gms.GameCount++;
		gms.ScoreSum += score;
		gms.LifetimeHighScore = Mathf.Max(gms.LifetimeHighScore, score);
		gms.TodayHighScore = Mathf.Max(gms.TodayHighScore, score);

		pd.XP += gr.XP;
		pd.PlayTime += gr.Duration;
		pd.KeepPlayingCount += _gc.UsedKeepPlayingAmount;
		pd.GameInProgress.Valid = false;
		Profile.Instance.SaveLocal();

		GameEvents.TriggerOnGameOver(gr);

		SocialManager.Instance.SubmitScore(gmd.LeaderboardIosId, gmd.LeaderboardAndroidId, score, 0);
		LeaderboardManager.Instance.SaveScore(LeaderboardManager.ScoreType.Score, score, SocialManager.Instance.UserName,
			LiveBalancingManager.Instance.Data.XPData.GetLevel(pd.XP));
		DRAVETIA.CytaTo.Instance.RecordEvent("gameOver", _gc.GameStats.ToDictionary());

		StartCoroutine(ResultsCR(gr));
	}

	/// <summary>
	/// Waits a frame, so a popup closing as the game ends (quit from pause) does not take the results'
	/// own popups with it, and until a launch that the end cut short (a merge) is over, so the board
	/// is cleaned only once the launcher is done with its balls.
	/// </summary>
	private IEnumerator ResultsCR(GameResults gr)
	{
		do
		{
			yield return null;
		}
		while (_launching);

		_grid.Cleanup();
		_launcher.Cleanup();

		FlowManager.Instance.MenuResults.Setup(_gc, gr);
		FlowManager.Instance.SwitchMenu(FlowManager.Instance.MenuResults);
	}
}
