/*
 * Runs the game-mode selection screen and every path from picking a mode to starting a game. Play
 * branches into a locked flow (a free try or a rewarded ad behind a cooldown) or an unlocked flow
 * (an optional game-start ad or an offer of extra laps). Both flows end in SetupGame, which builds
 * a GameConfig and hands it to the Game. Ad-gated steps show the blocker before ShowUnlockVideoAd.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorrorio.GMF.Flow;
using Lorrorio.Core;

public class MenuGameModes : Menu
{
	[SerializeField]
	private Sprite _adPopupBtnSprite;
	[SerializeField]
	private Game _game;
	[SerializeField]
	private IAPData _unlockEndlessIAPData;
	[SerializeField]
	private SFXData _purchaseSFX;
	[SerializeField]
	private GameObject _buttonUnlockAll;
	[SerializeField]
	private FlowLocalizedText _buttonUnlockAllPrice;
	[SerializeField]
	private GameObject _buttonRemoveAds;
	[SerializeField]
	private FlowLocalizedText _buttonRemoveAdsPrice;
	[SerializeField]
	private List<ButtonGameMode> _buttonGameModes;

	private GameConfig _gc;

	#region Menu Implementation

	protected override void OnWillShow()
	{
		// Locking is recalculated before the buttons read it, so each button reflects the
		// forced-open set from live balancing.
		Profile.Instance.Data.RefreshGameModeLocking(LiveBalancingManager.Instance.Data.ForceOpenGameModes);
		UpdateGameModeButtons();

		_buttonUnlockAll.SetActive(false);
		_buttonRemoveAds.SetActive(false);
	}

	#endregion

	private void OnEnable()
	{
		SystemEvents.OnPurchaseComplete += OnPurchaseComplete;
	}

	private void OnDisable()
	{
		SystemEvents.OnPurchaseComplete -= OnPurchaseComplete;
	}

	private void OnPurchaseComplete(IAPData iap, bool success)
	{
		// The blocker raised by UnlockAllClick is hidden for either outcome. The sound plays only
		// for a successful purchase of the unlock product.
		FlowManager.Instance.HideBlocker();
		if (success)
		{
			if (iap != null && _unlockEndlessIAPData != null && iap.ProductID == _unlockEndlessIAPData.ProductID)
			{
				_purchaseSFX.Play(1);
			}
		}
	}

	private void UpdateGameModeButtons()
	{
		foreach (ButtonGameMode bgm in _buttonGameModes)
		{
			bgm.UpdateState();
		}
	}

	public void Play(GameModeType type)
	{
		ProfileData data = Profile.Instance.Data;
		LiveBalancingData lbd = LiveBalancingManager.Instance.Data;
		GameModeData gameModeData = lbd.GetGameModeData(type);

		if (gameModeData == null)
		{
			Debug.LogError("[MenuGameMode] Unknown game mode type : " + type);
			return;
		}

		bool isUnlocked = data.IsGameModeUnlocked(type);
		if (!isUnlocked)
		{
			PlayLockedGameModeFlow(gameModeData);
		} else
		{
			PlayUnlockedGameModeFlow(gameModeData);
		}
	}

	private void PlayLockedGameModeFlow(GameModeData gameModeData)
	{
		ProfileData pData = Profile.Instance.Data;
		LiveBalancingData bData = LiveBalancingManager.Instance.Data;
		PopupPrompt popup = FlowManager.Instance.PopupPrompt;

		PromptButton.PromptButtonData cancelBtn = new PromptButton.PromptButtonData()
		{
			Caption = "txt_cancel",
			OnClick = () => FlowManager.Instance.HidePopup()
		};

		// A locked mode with no saved state gets a new record added to the profile, so the button
		// closures below update that same instance.
		GameModeState gms = pData.GameModeStates.Find(x=>x.GameModeType == gameModeData.Type);
		if (gms == null)
		{
			gms = new GameModeState();
			gms.GameModeType = gameModeData.Type;
			pData.GameModeStates.Add(gms);
		}

		bool isFree = gms.IsFreeTryAvailable();
		bool isInteractable = gms.IsInteractable();
		string txt = string.Empty;

		// While not interactable, the remaining wait is the stamp plus GameModeMinSecondsDelay
		// minus now. Hours and minutes round up: 90 minutes left shows 2 hours, 30.5 minutes shows
		// 31 minutes, and under a minute uses the fixed text.
		if (!isInteractable)
		{
			System.DateTime dt = gms.FreeGameTimeStamp;
			System.DateTime dtNext = dt.AddSeconds(bData.AdsData.GameModeMinSecondsDelay);
			System.TimeSpan ts = dtNext - System.DateTime.Now;

			string tsTxt = string.Empty;
			if (ts.TotalHours >= 1)
			{
				tsTxt = "txt_time_hours".Localize(Mathf.CeilToInt((float)ts.TotalHours));
			} else if (ts.TotalMinutes >= 1)
			{
				tsTxt = "txt_time_minutes".Localize(Mathf.CeilToInt((float)ts.TotalMinutes));
			} else
			{
				tsTxt = "txt_time_lessoneminute".Localize();
			}
			txt = "txt_unlockendless_comeback".Localize(tsTxt);
		} else
		{
			txt = isFree ? "txt_unlockendless_free" : "txt_watch";
		}

		PromptButton.PromptButtonData okBtn = new PromptButton.PromptButtonData()
		{
			Caption = txt,
			Sprite = isFree || !isInteractable ? null : _adPopupBtnSprite,
			Interactable = isInteractable,
			ShowHighlight = true,
			OnClick = () =>
			{
				if (isFree)
				{
					FlowManager.Instance.HidePopup();
					// The stamp is set one full delay before now, so the remaining-time
					// calculation above gives zero right away. AdGameCount counts the free try.
					gms.AdGameCount++;
					gms.FreeGameTimeStamp = System.DateTime.Now.AddSeconds(-bData.AdsData.GameModeMinSecondsDelay);
					SetupGame(gameModeData.Type, 0);
				} else // watch Ad
				{
					FlowManager.Instance.ShowBlocker();
					ShowUnlockVideoAd("rewarded_" + gameModeData.GetLowerCaseName(), () => {
						pData.SpecialGameStartCount++;
						// After a watched ad the stamp is now, so the calculation above yields a
						// full GameModeMinSecondsDelay wait.
						gms.FreeGameTimeStamp = System.DateTime.Now;
						SetupGame(gameModeData.Type, 0);
					});
				}
			}
		};

		string unlockGameTxt = "txt_unlock" + gameModeData.GetLowerCaseName();
		popup.Setup(unlockGameTxt + "_title", (unlockGameTxt + "_msg").Localize(gameModeData.LevelUnlock + 1), () => FlowManager.Instance.HidePopup(), cancelBtn, okBtn);
		FlowManager.Instance.ShowPopup(popup);
	}

	private void PlayUnlockedGameModeFlow(GameModeData gameModeData)
	{
		ProfileData pData = Profile.Instance.Data;
		LiveBalancingData bData = LiveBalancingManager.Instance.Data;
		// A null result means no ad is due for this start. The inputs are the session game count,
		// ad removal, and the main menu's skip flag.
		AdsData.GameStartAdData gsad = bData.AdsData.GetGameStartAd(_game.SessionGameCount, pData.RemovedAds, FlowManager.Instance.MenuMain.SkipGameStartAd);
		if (gsad != null)
		{
			// Non-endless modes with rewarded laps get an opt-in popup. Endless modes start
			// directly, and any other due ad must be watched before the game starts.
			if (gsad.RewardedLaps > 0 && !gameModeData.Endless)
			{
				// The offer is free while SpecialGameStartCount is below
				// FreeSpecialGameStartGames, or when rewarded ads are removed. With a limit of 3,
				// counts 0 to 2 are free.
				bool free = (pData.SpecialGameStartCount < bData.AdsData.FreeSpecialGameStartGames || pData.AreRewardedAdsRemoved());
				PopupPrompt popup = FlowManager.Instance.PopupPrompt;
				// Closing or cancelling still starts the game, just without extra laps.
				System.Action closeCb = () => {
					FlowManager.Instance.HidePopup();
					SetupGame(gameModeData.Type, 0);
				};
				PromptButton.PromptButtonData cancelBtn = new PromptButton.PromptButtonData()
				{
					Caption = "txt_cancel",
					OnClick = closeCb
				};
				PromptButton.PromptButtonData yesBtn = new PromptButton.PromptButtonData()
				{
					Caption = "txt_yes",
					Sprite = free ? null : _adPopupBtnSprite,
					ShowHighlight = true,
					OnClick = () => {
						if (free)
						{
							FlowManager.Instance.HidePopup();
							pData.SpecialGameStartCount++;
							SetupGame(gameModeData.Type, gsad.RewardedLaps);
						} else // watch Ad
						{
							FlowManager.Instance.ShowBlocker();
							ShowUnlockVideoAd(gsad.Placement, () => {
								pData.SpecialGameStartCount++;
								SetupGame(gameModeData.Type, gsad.RewardedLaps);
							});
						}
					}
				};
				popup.Setup("txt_gamestartspecial_title", "txt_gamestartspecial_msg".Localize(gsad.RewardedLaps), closeCb, cancelBtn, yesBtn);
				FlowManager.Instance.ShowPopup(popup);
			} else if (gameModeData.Endless) {
				SetupGame(gameModeData.Type, 0);
			} else
			{
				FlowManager.Instance.ShowBlocker();
				ShowUnlockVideoAd(gsad.Placement, () => {
					SetupGame(gameModeData.Type, 0);
				});
			}
		} else
		{
			SetupGame(gameModeData.Type, 0);
		}
	}

	/// <summary>
	/// On a successful rewarded video, the blocker and popup are hidden and a consumed-unlock event
	/// is recorded before the callback runs. On failure, an error popup appears instead and the
	/// callback never runs.
	/// </summary>
	private void ShowUnlockVideoAd(string placement, System.Action callback)
	{
		AdsManager.Instance.ShowRewardedVideo(placement, (bool success) => {
			FlowManager.Instance.HideBlocker();
			if (success)
			{
				FlowManager.Instance.HidePopup();
				DRAVETIA.Core.SingletonBehaviour<DRAVETIA.CytaTo>.Instance.RecordEvent("resourceConsumed", new Dictionary<string, object>()
				{
					{"item_id", "Booster"},
					{"item_type", "Unlock_Game"},
					{"item_amount", 1},
					{"flow_type", "sink"},
					{"flow_name", "MenuGameModes"}
				});

				callback.Invoke();
			} else
			{
				PopupPrompt popup = FlowManager.Instance.PopupPrompt;
				PromptButton.PromptButtonData okBtn = new PromptButton.PromptButtonData()
				{
					Caption = "txt_ok",
					OnClick = () => FlowManager.Instance.HidePopup()
				};
				popup.Setup("txt_ads_error", "txt_ads_error_msg", () => FlowManager.Instance.HidePopup(),  okBtn);
				FlowManager.Instance.ShowPopup(popup);
			}
		});
	}

	/// <summary>
	/// A valid game in progress is resumed only when its endless flag matches the requested mode.
	/// Otherwise every value starts fresh.
	/// </summary>
	public void SetupGame(GameModeType gameModeType, int extraLaps = 0)
	{
		GameConfig gc = new GameConfig();
		_gc = gc;
		LiveBalancingData lbd = LiveBalancingManager.Instance.Data;
		ProfileData pData = Profile.Instance.Data;
		GameInProgress gip = pData.GameInProgress;

		gc.GameStats = new GameStats();
		gc.GameModeData = lbd.GetGameModeData(gameModeType);
		if (gc.GameModeData == null)
		{
			Debug.LogError("[MenuGameModes] Unkwnown game mode type");
			return;
		}

		bool endless = gc.GameModeData.Endless;
		bool resumed = gip.Valid && gip.Endless == endless;

		gc.Resumed = resumed;
		gc.Endless = resumed ? gip.Endless : endless;
		gc.UsedKeepPlaying = resumed ? gip.UsedKeepPlaying : false;
		gc.UsedKeepPlayingAmount = resumed ? gip.UsedKeepPlayingAmount : 0;
		gc.Score = resumed ? gip.Score : 0;
		// New games start with 99 laps if endless, else the XP level's StartLaps, plus extraLaps;
		// for example, StartLaps 5 with 2 rewarded laps gives 7. A resumed game keeps its saved
		// laps and ignores extraLaps.
		gc.Laps = resumed ? gip.Laps : (endless ? 99 : lbd.XPData.GetXPLevelData(pData.XP).StartLaps) + extraLaps;
		gc.Multiplier = resumed ? gip.Multiplier : 1;
		gc.MultiplierTimer = resumed ? gip.MultiplierTimer : 0;

		List<BallData> initialGridBallData = new List<BallData>();

		if (resumed)
		{
			gc.CurrentBallData = _gc.GameModeData.GetBallData(gip.CurrentBallDataIdx);
			gc.NextBallData = _gc.GameModeData.GetBallData(gip.NextBallDataIdx);
			gc.GameStats = gip.GameStats;

			for (int i=0;i<gip.GridBallDataIdx.Count;i++)
			{
				initialGridBallData.Add(_gc.GameModeData.GetBallData(gip.GridBallDataIdx[i], true));
			}
		} else if (pData.TotalGameCount == 0) // FTUE
		{
			gc.CurrentBallData = _gc.GameModeData.GetBallData(lbd.FtueCurrentBallDataIdx);
			gc.NextBallData =_gc.GameModeData.GetBallData(lbd.FtueNextBallDataIdx);
			for (int i=0;i<lbd.FtueGridBallDataIdx.Count;i++)
			{
				initialGridBallData.Add(_gc.GameModeData.GetBallData(lbd.FtueGridBallDataIdx[i]));
			}
		} else {
			// The same weighted list is passed to every draw in this branch. The next ball is
			// drawn with the current ball as its second argument, while grid balls pass null.
			List<WeightedValue<BallData>> weightedBallData = new List<WeightedValue<BallData>>();
			gc.CurrentBallData = _gc.GameModeData.GetNextBallData(weightedBallData, null, 0);
			gc.NextBallData = _gc.GameModeData.GetNextBallData(weightedBallData, gc.CurrentBallData, 0);
			// Integer Random.Range excludes its maximum, so a range of 3 to 5 gives 3 or 4 initial
			// balls.
			for (int i=0,l=Random.Range(_gc.GameModeData.MinInitBallCount, _gc.GameModeData.MaxInitBallCount);i<l;i++)
			{
				initialGridBallData.Add(_gc.GameModeData.GetNextBallData(weightedBallData, null, 0));
			}
		}

		gc.GridBallData = initialGridBallData;

		// The game in progress is marked valid, with the mode's endless flag, before the game
		// starts. MenuMain checks this flag on start to resume the game.
		gip.Valid = true;
		gip.Endless = endless;

		// The skip flag is cleared by this start, so it affects at most one game start.
		FlowManager.Instance.MenuMain.SkipGameStartAd = false;
		_game.Setup(gc);
	}

	public void UnlockAllClick()
	{
		FlowManager.Instance.ShowBlocker();
		IAPManager.Instance.Purchase(_unlockEndlessIAPData.ProductID);
	}

	public void GoToMainClick()
	{
		FlowManager.Instance.SwitchMenu(FlowManager.Instance.MenuMain);
	}
}
