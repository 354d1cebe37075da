/*
 * Runs the menu screen for a timed leaderboard event. It shows the time left, the prize pool, the
 * entry fee and the play button, and once the event has ended it lets the player claim a coin
 * reward. Setup uses _eventFinished to choose Active or Inactive leaderboard data, so
 * SetWinterResult must run before Setup to get the finished view. With Inactive status,
 * OnLoadScores takes the reward from the player's entry, and ClaimReward pays it, records it in
 * the profile and saves. Entry costs soft currency unless free entry is enabled and the player has
 * no score yet.
 */
using DRAVETIA.Core.Extensions;
using DRAVETIA.Leaderboard;
using DRAVETIA.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DRAVETIA;
using TMPro;

public class LeaderboardEventController : MonoBehaviour
{
    public LeaderboardController LeaderboardController;
    [SerializeField] private Text _timeLeft;
    [SerializeField] private Text _prizePool;
    [SerializeField] private CurrencyDisplay _entryFee;
    [SerializeField] private Text _freeFeeText;
    [SerializeField] private Button _playButton;
    [SerializeField] private GameObject _comeBackLater;
    private bool _hasFreeFee = false;
    public bool _eventFinished = false;
    public bool _hasClaimed = false;
    public int _coinReward;
    public long _leaderboardId;
    public GameObject[] activeEventObjects;
    public GameObject[] finishedEventObjects;


    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void Setup()
    {
        LoadLeaderboard();
        SetObjectStatus(!_eventFinished);
        SetEntryFee();
        SetPrizePoolReward();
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
        // Uses 10 when the settings have no fee entry.
        int value = (int)CytaTo.Instance.Settings.Game.GetValueOrDefault("WinterEventEntryFee", 10L);
        CurrencyAmount amount = new CurrencyAmount(Currency.soft, value);
        _entryFee.Set(amount, true);
        bool entryFreeConfig = CytaTo.Instance.Settings.Game.GetValueOrDefault("WinterEventFreeFeeEnabled", true);


        // An id of 0 means there is no active leaderboard. In that case, or when free entry is
        // turned off, the method returns with the paid fee still showing.
        var leaderboardConfig = LeaderboardManager.Instance.GetConfigData(LeaderboardController.setting.configId, LeaderboardStatus.Active);
        long leaderboardId = leaderboardConfig.id;
        if (!entryFreeConfig || leaderboardId == 0)
            return;

        LeaderboardState leaderboardState = Profile.Instance.Data.GetLeaderboardState(leaderboardId);
        // Entry is free when the player has no state or a score of 0. This lets a first run cost
        // nothing until a score is recorded.
        if (leaderboardState == null || leaderboardState.Score == 0)
        {

            // The flag lasts until OnClickPlay uses it once.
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
        // The fee is read again when the player taps, so it follows the current settings rather
        // than the amount on display.
        int value = (int)CytaTo.Instance.Settings.Game.GetValueOrDefault("WinterEventEntryFee", 10L);
        CurrencyAmount amount = new CurrencyAmount(Currency.soft, value);

        // The free path spends nothing and does not save the profile.
        if (_hasFreeFee)
        {
            FlowManager.Instance.MenuGameModes.SetMode(GameModeType.Special);
            _hasFreeFee = false;
        }
        else if (Profile.Instance.Data.Wallet.CanAfford(amount))
        {
            // Spends and saves before switching mode, so the charge is stored even if the game run
            // is left early.
            Profile.Instance.Data.Wallet.Spend(amount);
            Profile.Instance.SaveLocal();
            FlowManager.Instance.MenuGameModes.SetMode(GameModeType.Special);

            CytaTo.Instance.RecordEvent("resourceConsumed", new Dictionary<string, object>() {
                    { "item_id" , "WinterEventEntryFee"},
                    { "item_type" , "soft_coin"},
                    { "item_amount" , amount.Amount},
                    { "flow_type" , "sink"},
                    { "flow_name" , "MenuWinterEvent_EntryFee"} });

        }
        else
        {
            // A player who cannot afford the fee is sent to the store instead of into the event.
            FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupStore);
        }


    }

    void SetPrizePoolReward()
    {
        var leaderboardConfig = LeaderboardManager.Instance.GetConfigData(LeaderboardController.setting.configId, _eventFinished ? LeaderboardStatus.Inactive : LeaderboardStatus.Active);
        int coinsTotal = 0;
        // The pool is the sum of all rank rewards. For example, rewards of 500, 300 and 200 show
        // 1000.
        for (int i = 0; i < leaderboardConfig.coinRewards.Count; i++)
        {
            coinsTotal += leaderboardConfig.coinRewards[i];
        }
        _prizePool.text = coinsTotal.ToString();
    }

    void LoadLeaderboard()
    {
        // Play can only be tapped after LeaderboardManager has finished initialising.
        _playButton.interactable = LeaderboardManager.Instance.IsInit;
        LeaderboardController.Setup(_eventFinished ? LeaderboardStatus.Inactive : LeaderboardStatus.Active);
        try
        {
            // For example, 93784 seconds gives 1 day, 2 hours and 3 minutes. The leftover 4
            // seconds are not shown.
            TimeSpan time = TimeSpan.FromSeconds(LeaderboardManager.Instance.GetConfigDataTimeLeft(LeaderboardController.setting.configId));

            _timeLeft.text = "txt_time_left_caps".Localize() + ":  " + "txt_time_days".Localize(time.Days).ToUpper() + "  " + "txt_time_hours".Localize(time.Hours).ToUpper() + "  " + "txt_time_minutes".Localize(time.Minutes).ToUpper();
        }
        catch (Exception e)
        {
            Debug.Log(e);
            _timeLeft.text = string.Empty;
        }
    }

     

    public void SetWinterResult(bool hasClaimed, long leaderboardId)
    {
        // Only stores the values. Setup must run afterwards for the screen to switch to the
        // finished state.
        _eventFinished = true;
        _leaderboardId = leaderboardId;
        _hasClaimed = hasClaimed;
    }

    void SetObjectStatus(bool isEnabled)
    {
        for (int i = 0; i < activeEventObjects.Length; i++)
        {
            activeEventObjects[i].SetActive(isEnabled);
        }
        for (int i = 0; i < finishedEventObjects.Length; i++)
        {
            finishedEventObjects[i].SetActive(!isEnabled);
        }
    }

    public void ClaimReward()
    {
        _hasClaimed = true;

        // The profile state is written first. The single SaveLocal at the end then stores both the
        // state and any added coins.
        Profile.Instance.Data.SetLeaderboardState(_leaderboardId, true, _coinReward, 0);
        // A zero reward still records the claim but adds no coins and logs no event.
        if (_coinReward > 0)
        {
            Profile.Instance.Data.Wallet.Add(new CurrencyAmount(Currency.soft, _coinReward));
            CytaTo.Instance.RecordEvent("resourceObtained", new Dictionary<string, object>() {
                    { "item_id" , "WinterLeaderboardReward"},
                    { "item_type" , "soft_coin"},
                    { "item_amount" , _coinReward},
                    { "flow_type" , "source"},
                    { "flow_name" , "MenuWinter_LeaderboardReward"} });
        }
        Profile.Instance.SaveLocal();
        _comeBackLater.SetActive(true);
    }

    public void OnLoadScores(int playerScore, LeaderboardStatus leaderboardStatus)
    {
        _playButton.interactable = LeaderboardManager.Instance.IsInit;
        // Loads of the active leaderboard only refresh the play button. Reward logic runs only for
        // the finished one.
        if (leaderboardStatus != LeaderboardStatus.Inactive)
            return;

        // The reward is read from the player's own entry row shown under the controller's root.
        LeaderboardEntryPlayer playerEntry = LeaderboardController.root.GetComponentInChildren<LeaderboardEntryPlayer>();

        // Shows "come back later" when there is no player row, the reward was already claimed, or
        // there is no reward. Otherwise it keeps the amount for ClaimReward.
        if (playerEntry == null || _hasClaimed || playerEntry.GetCoinReward() <= 0)
            _comeBackLater.SetActive(true);
        else
            _coinReward = playerEntry.GetCoinReward();
    }
}
