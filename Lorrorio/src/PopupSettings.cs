/*
 * Settings popup: sound and music toggles, a language grid, the version line, rating, support mail
 * and web pages. OnAwake wires each language button once to SwitchLanguage; OnWillShow refreshes
 * the toggles, highlights and version text from LocalSettings each time the popup opens. Switching
 * language saves the choice, rebuilds the localization culture from it and re-highlights the grid.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.Core;
using Lorrorio.Localization;
using DRAVETIA;
using DRAVETIA.Core;
using System;

public class PopupSettings : Popup
{
    [SerializeField] private GameObject _sfxOn;
    [SerializeField] private GameObject _sfxOff;
    [SerializeField] private GameObject _musicOn;
    [SerializeField] private GameObject _musicOff;
    /// <summary>
    /// Tint for language buttons that are not the current language; the current one is white.
    /// </summary>
    [SerializeField] private Color _languageOffColor;

    [SerializeField] private Button _english;
    [SerializeField] private Button _french;
    [SerializeField] private Button _italian;
    [SerializeField] private Button _german;
    [SerializeField] private Button _spanish;
    [SerializeField] private Button _russian;
    [SerializeField] private Button _chineseSimplified;
    [SerializeField] private Button _chineseTraditional;
    [SerializeField] private Button _turkish;
    [SerializeField] private Button _portuguese;
    [SerializeField] private Button _korean;
    [SerializeField] private Button _japanese;
    [SerializeField] private Button _arabic;
    [SerializeField] private Button _indonesian;
    [SerializeField] private Button _hindi;

    /// <summary>
    /// Expected to carry a Text component, read in SetVersionInfo.
    /// </summary>
    [SerializeField] private GameObject _version;

    /// <summary>
    /// Listeners are cleared before adding so each button calls SwitchLanguage once per click.
    /// </summary>
    protected override void OnAwake()
    {
        _english.onClick.RemoveAllListeners();
        _french.onClick.RemoveAllListeners();
        _italian.onClick.RemoveAllListeners();
        _german.onClick.RemoveAllListeners();
        _spanish.onClick.RemoveAllListeners();
        _russian.onClick.RemoveAllListeners();
        _chineseSimplified.onClick.RemoveAllListeners();
        _chineseTraditional.onClick.RemoveAllListeners();
        _turkish.onClick.RemoveAllListeners();
        _portuguese.onClick.RemoveAllListeners();
        _korean.onClick.RemoveAllListeners();
        _japanese.onClick.RemoveAllListeners();
        _arabic.onClick.RemoveAllListeners();
        _indonesian.onClick.RemoveAllListeners();
        _hindi.onClick.RemoveAllListeners();

        _english.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.English); });
        _french.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.French); });
        _italian.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.Italian); });
        _german.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.German); });
        _spanish.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.Spanish); });
        _russian.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.Russian); });
        _chineseSimplified.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.ChineseSimplified); });
        _chineseTraditional.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.ChineseTraditional); });
        _turkish.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.Turkish); });
        _portuguese.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.Portuguese); });
        _korean.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.Korean); });
        _japanese.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.Japanese); });
        _arabic.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.Arabic); });
        _indonesian.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.Indonesian); });
        // This button sets and is highlighted for SystemLanguage.Unknown, matching
        // SetLanguageVisuals.
        _hindi.onClick.AddListener(() => { SwitchLanguage(SystemLanguage.Unknown); });

        // Runs after the wiring so the base class sees the buttons ready.
        base.OnAwake();
    }

    protected override void OnWillShow()
    {
        // Same On/Off mirroring as the pause popup, read fresh on each show.
        _sfxOn.SetActive(LocalSettings.UseSFX);
        _sfxOff.SetActive(!LocalSettings.UseSFX);
        _musicOn.SetActive(LocalSettings.UseMusic);
        _musicOff.SetActive(!LocalSettings.UseMusic);

        SetLanguageVisuals();
        SetVersionInfo();
    }

    private void SetLanguageVisuals()
    {
        // Only the button matching LocalSettings.Language is white; e.g. French selected leaves
        // the other fourteen tinted, and a language not in the grid leaves all tinted.
        _english.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.English ? Color.white : _languageOffColor;
        _french.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.French ? Color.white : _languageOffColor;
        _italian.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Italian ? Color.white : _languageOffColor;
        _german.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.German ? Color.white : _languageOffColor;
        _spanish.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Spanish ? Color.white : _languageOffColor;
        _russian.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Russian ? Color.white : _languageOffColor;
        _chineseSimplified.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.ChineseSimplified ? Color.white : _languageOffColor;
        _chineseTraditional.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.ChineseTraditional ? Color.white : _languageOffColor;
        _turkish.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Turkish ? Color.white : _languageOffColor;
        _portuguese.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Portuguese ? Color.white : _languageOffColor;
        _korean.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Korean ? Color.white : _languageOffColor;
        _japanese.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Japanese ? Color.white : _languageOffColor;
        _arabic.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Arabic ? Color.white : _languageOffColor;
        _indonesian.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Indonesian ? Color.white : _languageOffColor;
        _hindi.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Unknown ? Color.white : _languageOffColor;
    }

    private void SetVersionInfo()
    {
        // Shows the app version and the CytaTo user id, so the id can be read out when asking
        // for support.
        _version.GetComponent<Text>().text = string.Format("v{0} - {1}",
            Application.version,
            CytaTo.Instance.GetCytaToUserId());
    }

    /// <summary>
    /// Flips the setting, mutes the player to match, then swaps the icon pair.
    /// </summary>
    public void ToggleSFX()
    {
        LocalSettings.UseSFX = !LocalSettings.UseSFX;

        SFXPlayer.Instance.SetMute(!LocalSettings.UseSFX);

        _sfxOn.SetActive(LocalSettings.UseSFX);
        _sfxOff.SetActive(!LocalSettings.UseSFX);
    }

    /// <summary>
    /// Same flow as ToggleSFX, for the music player.
    /// </summary>
    public void ToggleMusic()
    {
        LocalSettings.UseMusic = !LocalSettings.UseMusic;

        MusicPlayer.Instance.SetMute(!LocalSettings.UseMusic);

        _musicOn.SetActive(LocalSettings.UseMusic);
        _musicOff.SetActive(!LocalSettings.UseMusic);
    }

    private void SwitchLanguage(SystemLanguage language)
    {
        // Saved first, then the culture is derived: a default language code from the language,
        // then a default country code from that language code.
        LocalSettings.Language = language;

        Culture.LanguageCode langCode = language.GetDefaultLanguageCode();
        Culture.CountryCode countryCode = langCode.GetDefaultCountryCode();
        Localization.Culture = new Culture.CultureDefinition(langCode, countryCode);

        // Refreshes highlights right away since the popup stays open.
        SetLanguageVisuals();
    }

    public void RateGame()
    {
        // Goes straight to rating, without the game-count checks that gate the prompt on the
        // results menu.
        RateGameFacade.RateActionNow();
    }

    public void Support()
    {
        string to = EscapeURL("support@sample-studio.example");
        // Subject joins product name, version and user id with hyphens and is escaped, so spaces
        // become %20.
        string subject = EscapeURL(string.Format("{0}-{1}-{2}", Application.productName, Application.version, CytaTo.Instance.GetCytaToUserId()));
        // Opens a mailto link, handing the message to the device's mail app.
        Application.OpenURL("mailto:" + to + "?subject=" + subject);
    }

    private string EscapeURL(string s)
    {
        // Uri.EscapeUriString escapes characters not allowed in a URI, such as spaces, but leaves
        // reserved ones like ? and & as they are.
        return Uri.EscapeUriString(s);
    }

    public void ShowTermsOfService()
    {
        // Opens the page in the external browser through Application.OpenURL.
        Application.OpenURL("http://sample-studio.example/en/terms-of-service.html");
    }

    public void ShowPrivacyPolicy()
    {
        Application.OpenURL("http://sample-studio.example/en/privacy-policy.html");
    }

    public void ShowWebsite()
    {
        Application.OpenURL("http://sample-studio.example/");
    }
}
