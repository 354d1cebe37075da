/*
 * Shows the result of a closed leaderboard once the game has finished starting up. Two flags are
 * set by the init-complete and leaderboard-loaded events, which are subscribed only while the
 * component is enabled. `Init` must be called to start `CheckLastResult`, which waits for both
 * flags or for a timeout. It then runs the winter event check and afterwards the main last-result
 * check. A timeout skips both checks.
 */
#region

using UnityEngine;
using Lorrorio.Core;
using DRAVETIA;
using DRAVETIA.Core;
using System;
using DRAVETIA.Core.Extensions;
using System.Collections;
using System.Collections.Generic;

#endregion

public class LastResultCheck : MonoBehaviour
{
    private bool _isInit;
    private bool _leaderboardLoaded;

    private void OnEnable()
    {
        GameEvents.OnLeaderboardLoaded += OnLeaderboardLoaded;
        SystemEvents.OnInitComplete += OnInit;
    }

    private void OnDisable()
    {
        GameEvents.OnLeaderboardLoaded -= OnLeaderboardLoaded;
        SystemEvents.OnInitComplete -= OnInit;
    }

    public void Init()
    {
        StartCoroutine(CheckLastResult());
    }

    private IEnumerator CheckLastResult()
    {
        // Both feature switches default to true when the setting is missing.
        var isMainEventEnabled = DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("LeaderboardLastResultEnabled", true);
        var isWinterEnabled = DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.Game.GetValueOrDefault("WinterEventEnabled", true);

        // The HTTP request timeout sets the limit of the wait below, and later decides whether
        // either check runs at all.
        var timer = new Duration(DRAVETIA.Core.SingletonBehaviour<CytaTo>.Instance.Settings.HttpRequestTimeout);

        // The wait ends when both flags are true or when the timer runs out, whichever comes
        // first.
        yield return new WaitUntil(() => (_leaderboardLoaded && _isInit) || timer.IsDone());
        yield return null;

        // Only the winter check is wrapped, so an exception there is logged and the main
        // last-result check still runs.
        try
        {
            if (isWinterEnabled && !timer.IsDone()) { 

                var configId = FlowManager.Instance.MenuWinterEvent.LeaderboardController.setting.configId;
                var configIndex = LeaderboardManager.Instance.GetClosedConfigDataByConfigId(configId);

                // The reward counts as available only when no open config exists for this id,
                // which is when the lookup returns -1.
                var isLeaderboardRewardEnabled = (LeaderboardManager.Instance.GetOpenConfigDataByConfigId(configId) == -1);
                
                if (configIndex != -1 && isLeaderboardRewardEnabled)
                {
                    var id = LeaderboardManager.Instance.AvailableLeaderboards[configIndex].id;
                    var state = Profile.Instance.Data.LeaderboardStates.Find(x => x.Id == id);

                    // The flag passed is true when the profile has no state for this leaderboard
                    // or its reward was already claimed.
                    FlowManager.Instance.MenuWinterEvent.SetWinterResult(state == null || state.HasClaimed, id);
                    FlowManager.Instance.MenuMain.SetWinterResult();
                 }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Winter Event Result Check Failed: " + e);
        }

        // Nothing more is done while the prompt popup is on screen, when the main check is
        // switched off, or after a timeout.
        if (FlowManager.Instance.IsCurrentPopup(FlowManager.Instance.PopupPrompt)
            || !isMainEventEnabled || timer.IsDone())
            yield break;
            
        var currentConfigId = FlowManager.Instance.PopupLastResult.LeaderboardController.setting.configId;
        var currentConfigIndex = LeaderboardManager.Instance.GetClosedConfigDataByConfigId(currentConfigId);

        if (currentConfigIndex != -1)
        {
            var id = LeaderboardManager.Instance.AvailableLeaderboards[currentConfigIndex].id;
            var state = Profile.Instance.Data.LeaderboardStates.Find(x => x.Id == id);
            // Here a missing state shows nothing, while the winter check above treats a missing
            // state like a claimed one.
            if (state != null && !state.HasClaimed)
            {
                FlowManager.Instance.PopupLastResult.Setup(id);
                FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupLastResult);
            }
        }
    }

    private void OnInit()
    {
        // Neither flag is ever reset, so once set it stays true for the life of the component.
        _isInit = true;
    }

    private void OnLeaderboardLoaded()
    {
        _leaderboardLoaded = true;
    }
}
