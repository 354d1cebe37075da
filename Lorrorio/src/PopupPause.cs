/*
 * Pause popup with sound and music toggles, resume, quit and tutorial. Icons are set before
 * base.OnWillShow, which pauses time and switches the audio snapshot; hiding the popup undoes
 * that.
 */
using UnityEngine;
using Lorrorio.Core;

public class PopupPause : Popup
{
    [SerializeField] private GameObject _sfxOn;
    [SerializeField] private GameObject _sfxOff;
    [SerializeField] private GameObject _musicOn;
    [SerializeField] private GameObject _musicOff;

    protected override void OnWillShow()
    {
        // Each On/Off pair mirrors one setting, so exactly one icon of a pair is active.
        _sfxOn.SetActive(LocalSettings.UseSFX);
        _sfxOff.SetActive(!LocalSettings.UseSFX);
        _musicOn.SetActive(LocalSettings.UseMusic);
        _musicOff.SetActive(!LocalSettings.UseMusic);

        base.OnWillShow();
    }

    public void ToggleSFX()
    {
        LocalSettings.UseSFX = !LocalSettings.UseSFX;

        SFXPlayer.Instance.SetMute(!LocalSettings.UseSFX);

        _sfxOn.SetActive(LocalSettings.UseSFX);
        _sfxOff.SetActive(!LocalSettings.UseSFX);
    }

    public void ToggleMusic()
    {
        LocalSettings.UseMusic = !LocalSettings.UseMusic;

        MusicPlayer.Instance.SetMute(!LocalSettings.UseMusic);

        _musicOn.SetActive(LocalSettings.UseMusic);
        _musicOff.SetActive(!LocalSettings.UseMusic);
    }

    public void QuitGame()
    {
        // Raises the skip event first, then hides; the base OnHidden unpauses time.
        GameEvents.TriggerOnGameSkip();

        FlowManager.Instance.HidePopup();
    }

    public void ResumeGame()
    {
        FlowManager.Instance.HidePopup();
    }

    public void Tutorial()
    {
        PopupHelp popup = FlowManager.Instance.PopupHelp;

        // Opens the help at its first tab, stacked above this popup.
        popup.Setup(0);

        FlowManager.Instance.ShowPopup(popup);
    }
}
