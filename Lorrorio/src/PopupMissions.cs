/*
 * Shows the missions list popup and shows a banner ad each time the popup opens. If the missions
 * manager is disabled or offline, only the error panel is shown. Otherwise the popup shows the
 * loading panel, asks the manager for missions and polls it each frame for up to five seconds. It
 * then shows the error panel or rebuilds the rows. Rebuilding destroys the old rows, creates one
 * row from the prefab under `root` for each unclaimed mission, and updates the reset timer text.
 */
#region

using System;
using System.Collections;
using DRAVETIA.Missions;
using DRAVETIA.Core;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class PopupMissions : Popup
{
    [SerializeField] private GameObject _missionEntryPrefab;

    [SerializeField] private GameObject _popupError;

    [SerializeField] private GameObject _popupLoading;

    [SerializeField] private GameObject _popupNoMissions;

    [SerializeField] private Transform root;

    [SerializeField] private Text _timeLeft;

    private MissionsManager manager;

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnWillShow()
    {
        Lorrorio.Core.SingletonBehaviour<AdsManager>.Instance.ShowBanner();
        base.OnWillShow();
        Setup();
    }

    public void Setup()
    {
        manager = DRAVETIA.Core.SingletonBehaviour<MissionsManager>.Instance;
        // This path returns before the loading panel is touched, so no fetch is started.
        if (!manager.IsEnabled || !manager.IsOnline())
        {
            _popupError.SetActive(true);
            return;
        }

        StartCoroutine(FetchMissions());
    }
    private IEnumerator FetchMissions()
    {
        // Turning loading on also clears the old rows and hides the error panel.
        SetLoadingAnimation(true);
        manager.GetAvailableMissions();

        // The limit is five seconds, counted from frame delta times. If loading is still running
        // when time runs out and no errors were reported, `Reload` builds rows from whatever list
        // the manager holds.
        var timeOut = 5f;
        while (manager.IsLoading && timeOut > 0)
        {
            timeOut -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        if (manager.HasErrors)
        {
            SetLoadingAnimation(false);
            _popupError.SetActive(true);
        }
        else
        {
            Reload();
        }
    }

    public void Reload()
    {
        DestroyEntries();
        CreateEntries();
        SetLoadingAnimation(false);
    }

    private void CreateEntries()
    {
        if (_missionEntryPrefab == null)
        {
            return;
        }

        for (var i = 0; i < manager.AvailableMissions.Count; ++i)
        {
            if (manager.AvailableMissions[i].wasClaimed)
            {
                // Claimed missions get no row, and they do not count toward the empty-list check.
                continue;
            }

            GameObject mission = Instantiate(_missionEntryPrefab, root);

            mission.GetComponent<MissionEntryBase>().SetEntry(manager.AvailableMissions[i]);

            // `remainingTime` is in seconds. For example, 9000 gives 2 hours 30 minutes. Whole
            // days are not shown: 90000 seconds gives Hours = 1.
            TimeSpan time = TimeSpan.FromSeconds(manager.AvailableMissions[i].remainingTime);
            // The text is overwritten on each pass, so it ends with the last unclaimed mission's
            // time. When no mission qualifies, it keeps its old text.
            _timeLeft.text = "txt_missions_resets".Localize().ToUpper() + "  " + "txt_time_hours".Localize(time.Hours).ToUpper() + " " + "txt_time_minutes".Localize(time.Minutes).ToUpper();
        }

        // DestroyEntries detaches the old rows, so only the new entries are counted here.
        _popupNoMissions.SetActive(root.childCount == 0);
    }

    private void DestroyEntries()
    {
        foreach (Transform child in root)
        {
            Destroy(child.gameObject);
        }
        // `Destroy` takes effect only at the end of the frame, so without this the old children
        // would still sit under `root`.
        root.DetachChildren();
    }

    private void SetLoadingAnimation(bool isLoading)
    {
        if (isLoading)
        {
            DestroyEntries();
            _popupError.SetActive(false);
            _popupLoading.gameObject.SetActive(true);
        }
        else
        {
            _popupLoading.gameObject.SetActive(false);
        }
    }

    public void ClosePopup()
    {
        FlowManager.Instance.HidePopup();
    }

    public void GoToStore()
    {
        FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupStore);
    }
}
