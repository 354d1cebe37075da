/*
 * Loads one leaderboard and lays it out in a scroll view. Setup shows the error popup when the
 * manager is disabled or offline; otherwise FetchLeaderboard requests scores and polls the config
 * data each frame for up to about five seconds, then shows the error or rebuilds the rows.
 * CreateEntries adds one row per valid score and a gap row where positions skip, optionally
 * scrolls to the player, and raises OnLoadScores with the player's score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVETIA.Core;
using DRAVETIA.Leaderboard;
using UnityEngine;
using UnityEngine.UI;
using DRAVETIA;

public class LeaderboardController : MonoBehaviour
{
    /// <summary>
    /// Static so listeners need no reference to a controller; it is raised after every row build.
    /// </summary>
    public static event Action<int, LeaderboardStatus> OnLoadScores;
    public static void TriggerOnLoadScores(int score, LeaderboardStatus leaderboardStatus)
    {
        OnLoadScores?.Invoke(score, leaderboardStatus);
    }

    private LeaderboardManager manager;
    LeaderboardManager.ConfigData configData;

    public LeaderboardSettings setting;
    public RectTransform root;
    Text[] newTextPosition;
    [SerializeField]
    private GameObject loading;
    [SerializeField]
    private GameObject popupError;
    [SerializeField]
    private GameObject newLeaderboard;
    [SerializeField]
    private ScrollRect _scroll;
    [SerializeField]
    private bool _focusPlayer;
    [SerializeField]
    private bool _showNewLeaderboardText;
    [SerializeField]
    private int _displayEntries;
    private long _lastScore;

    private LeaderboardStatus _status;

    public void Setup(LeaderboardStatus status)
    {
        manager = SingletonBehaviour<LeaderboardManager>.Instance;
        _status = status;
        if (!manager.isEnabled || !manager.IsOnline())
        {
            popupError.SetActive(true);
        }
        else
        {
            StartCoroutine(FetchLeaderboard());
        }
    }

    IEnumerator FetchLeaderboard()
    {
        SetLoadingAnimation(true);
        manager.GetScores(setting.configId, _status);
        configData = manager.GetConfigData(setting.configId, _status);
        
        float timeOut = 5f;
        // After a timeout with no error flag, rows are built from whatever scores are already
        // present.
        while(configData.isLoadingScores && timeOut > 0)
        {
            timeOut -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        if (configData.hasErrors)
        {
            popupError.SetActive(true);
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

    void CreateEntries()
    {
        long lastPos = 0;
        float playerIndex = 0;
        for (int i = 0; i < configData.currentScores.Count; i++)
        {
            // A gap row is inserted where positions are not consecutive. For example, after
            // position 10 a score at 57 adds a gap formatted with 47. The first score also gets a
            // gap when its position is above 1.
            if (lastPos + 1 < configData.currentScores[i].pos)
            {
                var distanceEntry = Instantiate(setting.distanceEntryPrefab, new Vector3(0, 0, 0), Quaternion.identity, root);
                distanceEntry.transform.localScale = Vector3.one;
                var entryValueText = distanceEntry.transform.GetComponentInChildren<Text>();
                entryValueText.text = string.Format(entryValueText.text, (configData.currentScores[i].pos - lastPos).ToString());
            }
            lastPos = configData.currentScores[i].pos;

            // The player is matched by position; playerIndex is the index in the score list, which
            // counts scores that SetEntryValue may skip.
            bool isCurrentUser = configData.currentScores[i].pos == configData.userPos;
            if (isCurrentUser)
            {
                SetEntryValue(i, setting.playerEntryPrefab, true);
                _lastScore = configData.currentScores[i].score;
                playerIndex = i;
            }
            else
            {
                SetEntryValue(i, setting.entryPrefab, false);
            }
        }

        if(newLeaderboard != null)
            newLeaderboard.SetActive(root.childCount < 2 && _showNewLeaderboardText);

        if (_focusPlayer)
            ScrollReposition(playerIndex, configData.currentScores.Count);

        TriggerOnLoadScores((int)_lastScore, _status);
    }

    void SetEntryValue(int index, GameObject entryPrefab, bool isCurrentUser)
    {
        // Scores with position 0, an empty name or a zero score produce no row.
        if (configData.currentScores[index].pos != 0 && !string.IsNullOrEmpty(configData.currentScores[index].name) && configData.currentScores[index].score != 0)
        {
            var instance = Instantiate(entryPrefab, new Vector3(0, 0, 0), Quaternion.identity, root);
            instance.transform.localScale = Vector3.one;
            var entry = instance.GetComponent<LeaderboardEntryBase>();
            entry.SetEntry(configData.currentScores[index]);
            entry.SetMedal((int) configData.currentScores[index].pos, isCurrentUser, setting);
        }
    }


    void SetLoadingAnimation(bool isLoading)
    {
        if (isLoading)
        {
            DestroyEntries();
            popupError.SetActive(false);
            this.loading.gameObject.SetActive(true);
        }
        else
        {
            this.loading.gameObject.SetActive(false);
        }
    }

    void DestroyEntries()
    {
        foreach (Transform t in root)
        {
            Destroy(t.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so the children are also detached
        // now; root.childCount then counts only new rows.
        root.DetachChildren();
    }

    public void ScrollReposition(float entryPos, int totalEntryCount)
    {
        // Layout is forced first so the scroll rect uses the current content size.
        Canvas.ForceUpdateCanvases();

        if (totalEntryCount <= 0)
            return;

        // Indexes within the first _displayEntries pin to the top and those within the last
        // _displayEntries pin to the bottom; others map linearly. With 100 entries, 10 displayed
        // and the player at 40, the result is 1 - 0.4 = 0.6.
        if (entryPos < _displayEntries)
        {
            entryPos = 0;
        }
        else if(entryPos > totalEntryCount - _displayEntries)
        {
            entryPos = totalEntryCount;
        }

        _scroll.verticalNormalizedPosition = 1 - Mathf.Clamp01(entryPos / totalEntryCount);
    }
}
