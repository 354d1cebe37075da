/*
 * Runs the winter event screen, which has two states chosen by _eventFinished. A live event shows
 * the time left and the prize pool, with a play button that charges a soft-currency entry fee,
 * waived while the player has no score yet. A finished event lets the player claim a coin reward.
 * SetWinterResult switches to the finished state and must be called before the menu is shown.
 * OnWillShow sets up the leaderboard and texts, and the leaderboard's OnLoadScores event,
 * subscribed only while enabled, later updates the play button and decides whether the claim
 * button appears.
 */
using System;
using System.Collections.Generic;
using DRAVETIA;
using Lorrorio.Core;
using DRAVETIA.Core.Extensions;
using DRAVETIA.Leaderboard;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class MenuWinterEvent : Menu
{
	public LeaderboardController LeaderboardController;
	
	[SerializeField]
	private Text _timeLeft;

	[SerializeField]
	private Text _prizePool;

	[SerializeField]
	private CurrencyDisplay _entryFee;

	[SerializeField]
	private Text _freeFeeText;


	[SerializeField]
	private Text _gameDurationText;

	[SerializeField]
	private Text _updateRefreshText;

	[SerializeField]
	private Button _playButton;

	[SerializeField]
	private Button _claimButton;
	
	[SerializeField]
	private Text _rewardText;

	[SerializeField]
	private GameObject _lastResult;

	[SerializeField]
	private GameObject _comeBackLater;

	private bool _hasFreeFee;

	/// <summary>
	/// OnLoadScores sets _coinReward from the player's entry on the ended board, and ClaimReward
	/// pays it. _leaderboardId comes from SetWinterResult.
	/// </summary>
	public bool _eventFinished;
	public bool _hasClaimed;
	public int _coinReward;
	public long _leaderboardId;
	public GameObject[] activeEventObjects;
	public GameObject[] finishedEventObjects;

	private void OnEnable()
	{
		// Score callbacks reach this menu only between OnEnable and OnDisable.
		LeaderboardController.OnLoadScores += OnLoadScores;
	}
	
	private void OnDisable()
	{
		LeaderboardController.OnLoadScores -= OnLoadScores;
	}

	protected override void OnWillShow()
	{
		LoadLeaderboard();
		
		SetObjectStatus(!_eventFinished);

		SetEntryFee();
		SetPrizePoolReward();

		// The duration and refresh values are fixed text arguments, not read from settings.
		_gameDurationText.text = "txt_game_duration".Localize("4").ToUpper();
		_updateRefreshText.text = "txt_winter_pool_update".Localize("24").ToUpper();
	}

	public void ShowMainMenu()
	{
		FlowManager.Instance.SwitchMenu(FlowManager.Instance.MenuMain);
	}

	public void OpenStore()
	{
		FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupStore);
	}

	private void SetEntryFee()
	{
		var entryFee = (int)DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("WinterEventEntryFee", 10L);
		var freeFee = new CurrencyAmount(Currency.soft, entryFee);
		
		_entryFee.Set(freeFee, true);
		
		bool enableWinterFreeFee = 
			DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault<bool>("WinterEventFreeFeeEnabled", true);

		
		var configID =	
			LeaderboardManager.Instance.GetConfigData(LeaderboardController.setting.configId, LeaderboardStatus.Live).id;
		
		// A config id of 0 means there is no live leaderboard. In that case, or when the
		// free-entry setting is off, the fee stays visible and no free entry is granted.
		if (!enableWinterFreeFee || configID == 0)
		{
			return;
		}

		var leaderboardState = Profile.Instance.Data.GetLeaderboardState(configID);
		
		// The entry is free while the player has no stored state or a zero score for this
		// leaderboard. On a first visit, for example, the state is null, so the fee is hidden and
		// the free text is shown.
		if (leaderboardState == null || leaderboardState.Score == 0)
		{
			_hasFreeFee = true;
			_freeFeeText.gameObject.SetActive(true);
			_entryFee.Hide();
		}
		else
		{
			_freeFeeText.gameObject.SetActive(false);
		}
	}

	public void OnClickPlay()
	{
		var entryFee = (int)DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("WinterEventEntryFee", 10L);
		var amount = new CurrencyAmount(Currency.soft, entryFee);
		
		if (_hasFreeFee)
		{
			FlowManager.Instance.MenuGameModes.SetMode(GameModeType.Special);
			// A free entry is used once: the flag is cleared, so a second play is charged unless
			// the next SetEntryFee grants it again.
			_hasFreeFee = false;
		}
		else
		{
			// Coins are spent and saved before the mode is set, and the spend is logged as a sink
			// event. Without enough coins the store opens and no game starts.
			if (Profile.Instance.Data.Wallet.CanAfford(amount))
			{
				Profile.Instance.Data.Wallet.Spend(amount);
				Profile.Instance.SaveLocal();
				FlowManager.Instance.MenuGameModes.SetMode(GameModeType.Special);
				
				DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.RecordEvent("resourceConsumed", new Dictionary<string, object>
				{
					{ "item_id", "WinterEventEntryFee" },
					{ "item_type", "soft_coin" },
					{ "item_amount", amount.Amount },
					{ "flow_type", "sink" },
					{ "flow_name", "MenuWinterEvent_EntryFee" }
				});
			}
			else
			{
				FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupStore);
			}
		}
	}
	
	
	private void SetPrizePoolReward()
	{
		// The prize pool is the sum of the config's coin rewards, taken from the ended board once
		// the event is finished. For example, rewards 500, 300 and 200 show 1000.
		var configData =
			LeaderboardManager.Instance.GetConfigData(LeaderboardController.setting.configId, _eventFinished ? LeaderboardStatus.End : LeaderboardStatus.Live);

		int coinsTotal = 0;

		for (int i = 0; i < configData.coinRewards.Count; i++)
		{
			coinsTotal += configData.coinRewards[i];
		}

		_prizePool.text = coinsTotal.ToString();

	}

	private void LoadLeaderboard()
	{
		// Play stays disabled until the leaderboard manager reports it is initialized;
		// OnLoadScores refreshes this.
		_playButton.interactable = LeaderboardManager.Instance.IsInit;

		LeaderboardController.Setup(_eventFinished ? LeaderboardStatus.End : LeaderboardStatus.Live);

		try
		{
			// Seconds left are split into days, hours and minutes, dropping the leftover seconds.
			// For example, 93784 s shows 1 day, 2 hours, 3 minutes. Any exception here is logged
			// and the text is cleared.
			TimeSpan timeSpan = TimeSpan.FromSeconds(LeaderboardManager.Instance.GetConfigDataTimeLeft(LeaderboardController.setting.configId));
			_timeLeft.text = "txt_time_left_caps".Localize() +
			                 ":  " +
			                 "txt_time_days".Localize(timeSpan.Days).ToUpper() +
			                 "  " +
			                 "txt_time_hours".Localize(timeSpan.Hours).ToUpper() +
			                 "  " +
			                 "txt_time_minutes".Localize(timeSpan.Minutes).ToUpper();
		}
		catch (Exception e)
		{
			Debug.Log(e);
			_timeLeft.text = string.Empty;
		}
	}

	public void SetWinterResult(bool hasClaimed, long leaderboardId)
	{
		// This only sets state, and the finished view is built on the next OnWillShow. No method
		// of this class sets _eventFinished back to false.
		_eventFinished = true;
		_leaderboardId = leaderboardId;
		_hasClaimed = hasClaimed;
	}

	private void SetObjectStatus(bool isEnabled)
	{
		for (int i = 0; i < activeEventObjects.Length; i++)
		{
			activeEventObjects[i].SetActive(isEnabled);
		}

		_lastResult.SetActive(!isEnabled);
	}

	public void ClaimReward()
	{
		// The button is disabled and _hasClaimed set first, so a later score load hides the claim
		// instead of offering it again. The profile records the claim with the reward amount
		// before saving.
		_claimButton.interactable = false;
		_hasClaimed = true;
		
		Profile.Instance.Data.SetLeaderboardState(_leaderboardId, true, _coinReward);

		if (_coinReward > 0)
		{
			Profile.Instance.Data.Wallet.Add(new CurrencyAmount(Currency.soft, _coinReward));
			
			DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.RecordEvent("resourceObtained", new Dictionary<string, object>
			{
				{ "item_id", "WinterLeaderboardReward" },
				{ "item_type", "soft_coin" },
				{ "item_amount", _coinReward },
				{ "flow_type", "source" },
				{ "flow_name", "MenuWinter_LeaderboardReward" }
			});
		}
		
		Profile.Instance.SaveLocal();
		_claimButton.gameObject.SetActive(false);
		_comeBackLater.SetActive(true);
	}

	public void OnLoadScores(int playerScore, LeaderboardStatus leaderboardStatus)
	{
		_playButton.interactable = LeaderboardManager.Instance.IsInit;

		// Only the ended board can carry a reward; a live load just refreshes the play button.
		if (leaderboardStatus != LeaderboardStatus.End) return;

		LeaderboardEntryPlayer player = LeaderboardController.root.GetComponentInChildren<LeaderboardEntryPlayer>();

		// Come-back-later shows when there is no player entry, the reward was already claimed, or
		// the reward is zero or less.
		if (player == null || _hasClaimed || player.GetCoinReward() <= 0)
		{
			_comeBackLater.SetActive(true);
			return;
		}

		_claimButton.interactable = true;
		_coinReward = player.GetCoinReward();
		_rewardText.text = _coinReward.ToString();
		_claimButton.gameObject.SetActive(true);
	}
}
