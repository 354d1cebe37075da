using UnityEngine;
using UnityEngine.Audio;
using Lorrorio.Core;

/// <summary>
/// Base for popups; when _pause is set, showing freezes time and swaps to the pause audio snapshot,
/// and hiding restores both.
/// </summary>
public abstract class Popup : BaseUI
{
    [SerializeField] private bool _pause;

    private AudioMixerSnapshot _prevSnapshot;

    protected override void OnWillShow()
    {
        if (_pause)
        {
            TimeManager.Instance.Pause();

            // Kept so hiding returns to whatever snapshot was active, not a fixed one.
            _prevSnapshot = AudioManager.Instance.Snapshot;
            AudioManager.Instance.Snapshot = AudioManager.Instance.PauseSnapshot;
        }
    }

    protected override void OnHidden()
    {
        if (_pause)
        {
            TimeManager.Instance.UnPause();

            AudioManager.Instance.Snapshot = _prevSnapshot;
            _prevSnapshot = null;
        }
    }

    private void Update()
    {
        // Only the top popup reacts, so one Escape press closes one popup; a popup the same press has
        // just opened is not shown yet and stays.
        if (Input.GetKeyUp(KeyCode.Escape) && FlowManager.Instance.IsCurrentPopup(this) && UIState.IsShown)
        {
            FlowManager.Instance.HidePopup();
        }
    }
}
