/*
 * Shows the end-of-game results: the score counts up while the XP indicator fills from the XP held
 * before this game to the profile's current XP, next to the lifetime high, average and today's
 * high score for the mode just played. Setup must run before the menu is shown, because OnShown
 * reads the config and results it stores. Setup may also open the XP help popup or the rate
 * prompt. The counting coroutine waits until this menu is current and no earlier run is still
 * going. OnHidden stops the run.
 */
using System.Collections;
using UnityEngine;
using Lorrorio.Core;
using UnityEngine.UI;
using DRAVETIA;
using DRAVETIA.Core;
using DRAVETIA.Core.Extensions;

public class MenuResults : Menu
{
    [SerializeField] private Text _score;
    [SerializeField] private UIXPIndicator _uiXPIndicator;
    /// <summary>
    /// Seconds to wait after the menu becomes current before the count-up and its sound start.
    /// </summary>
    [SerializeField] private float _xpAnimDelay;
    /// <summary>
    /// Seconds per point of score gained, so the count-up time grows with the score.
    /// </summary>
    [SerializeField] private float _pointAnimTime;
    [SerializeField] private SFXData _xpSFX;

    [Header("High Score")]
    [SerializeField] private Text _highScore;
    [SerializeField] private GameObject _highScoreTag;
    [SerializeField] private Text _averageScore;
    [SerializeField] private GameObject _averageScoreUpTag;
    [SerializeField] private GameObject _averageScoreDownTag;
    [SerializeField] private Text _todayHighScore;
    [SerializeField] private GameObject _todayHighScoreTag;

    [SerializeField] private RectTransform _xpHelpPopupRectPrefab;

    private GameConfig _gc;
    private GameResults _gr;

    /// <summary>
    /// Set while a count-up runs; clearing it from OnHidden ends the loop at its next check.
    /// </summary>
    private bool _animating;

    public void Setup(GameConfig gc, GameResults gr)
    {
        _gc = gc;
        _gr = gr;

        _animating = false;
        _score.text = "0";
        // The profile already includes this game's XP, so the bar starts at the amount before it,
        // e.g. 1200 held and 200 gained starts at 1000.
        _uiXPIndicator.Setup(Profile.Instance.Data.XP - _gr.XP);

        ProfileData d = Profile.Instance.Data;
        LiveBalancingData bal = LiveBalancingManager.Instance.Data;

        // Assumes the profile holds a state for the mode just played; the lines below read it
        // directly.
        var gmState = d.GameModeStates.Find(x => x.GameModeType == gc.GameModeData.Type);
        _highScore.text = gmState.LifetimeHighScore.ToString();
        _highScoreTag.SetActive(_gr.NewHighScore);

        _averageScore.text = gmState.GetAverageScore().ToString();
        _averageScoreUpTag.SetActive(_gr.AverageScoreDelta > 0);
        _averageScoreDownTag.SetActive(_gr.AverageScoreDelta < 0);

        _todayHighScore.text = gmState.TodayHighScore.ToString();
        _todayHighScoreTag.SetActive(_gr.NewTodayHighScore);

        // The XP help popup shows once, on the game whose total count equals the configured
        // number; the rate check is skipped on that game.
        if (d.TotalGameCount == bal.FtueXPHelpPopupGameCount)
        {
            GoToXPHelp();
        }
        else if (!d.isRatedGame())
        {
            if (d.TotalGameCount >= bal.RateMinGames)
            {
                // A last count of 0 means never prompted; otherwise the interval must pass, e.g.
                // interval 5, last 10, total 15 prompts again.
                if (d.LastRateGameCount == 0 || d.TotalGameCount - d.LastRateGameCount >= bal.RateGameInterval)
                {
                    // Recorded before prompting so the next prompt waits another full interval.
                    d.LastRateGameCount = d.TotalGameCount;
                    RateGameFacade.ShowRateGame("txt_prompt_rate_title", "txt_prompt_rate_msg", "txt_rate_ok", "txt_rate_later", "txt_rate_never");
                }
            }
        }
    }

    protected override void OnShown()
    {
        // Duration is points gained times _pointAnimTime, e.g. 0 to 250 at 0.01 gives 2.5 seconds.
        StartCoroutine(ResultsCR(_gc.Score, _gr.Score, Profile.Instance.Data.XP - _gr.XP, Profile.Instance.Data.XP, _pointAnimTime * (_gr.Score - _gc.Score)));
    }

    protected override void OnHidden()
    {
        _xpSFX.Stop();

        _animating = false;
    }

    IEnumerator ResultsCR(int startPoints, int endPoints, int startXP, int endXP, float time)
    {
        // Waits for an earlier run to finish and for this menu to be on top before claiming the
        // flag.
        while (_animating || !FlowManager.Instance.IsCurrentMenu(this))
        {
            yield return null;
        }

        _animating = true;

        yield return new WaitForSeconds(_xpAnimDelay);

        _xpSFX.Play(1f);

        Duration duration = new Duration(time, false);
        while (_animating && !duration.IsDone())
        {
            // Stops updating while another menu is current.
            while (!FlowManager.Instance.IsCurrentMenu(this))
            {
                yield return null;
            }

            float p = duration.GetProgress01();

            // Eased interpolation at progress p, floored so the label shows whole points.
            int pts = Mathf.FloorToInt(Mathfx.Hermite(startPoints, endPoints, p));
            _score.text = pts.ToString();

            _uiXPIndicator.SetXP(Mathf.FloorToInt(Mathfx.Hermite(startXP, endXP, p)));

            yield return null;
        }

        _xpSFX.Stop();

        // Snaps to the final values, including when OnHidden ended the loop early.
        _score.text = endPoints.ToString();

        _uiXPIndicator.SetXP(endXP);

        _animating = false;
    }

    public void ShowFB()
    {
        Application.OpenURL("https://www.facebook.com/SampleStudio/");
    }

    public void ShowTwitter()
    {
        Application.OpenURL("https://twitter.com/SampleStudio");
    }

    public void GoToXPHelp()
    {
        PopupPrompt p = FlowManager.Instance.PopupPrompt;
        // The button and the close action both just hide the popup.
        var buttonData = new PromptButton.PromptButtonData { Caption = "txt_gotit", OnClick = FlowManager.Instance.HidePopup };
        p.Setup("txt_prompt_xplevel_title", "txt_prompt_xplevel_msg", FlowManager.Instance.HidePopup, _xpHelpPopupRectPrefab, buttonData);
        FlowManager.Instance.ShowPopup(p);
    }

    public void GoToMain()
    {
        FlowManager.Instance.SwitchMenu(FlowManager.Instance.MenuMain);
    }

    public void ShowLeaderboards()
    {
        SocialManager.Instance.ShowLeaderboards();
    }

    public void ShareHighScore()
    {
        string content = "txt_everyplay_content".Localize(_gr.Score);

        // The share link comes from remote game settings, read at the moment of sharing.
        string artifactUrl = CytaTo.Instance.Settings.Game.GetValueOrDefault<string>("ShareLinkURL");
        string facebookId = FacebookManager.Instance.GetFacebookAppId();
        NativeShare.Share(content,
            subject: null,
            artifactUrl: artifactUrl,
            extraText: Application.productName,
            mimeType: "text/html",
            isUseCaption: true,
            chooserText: "Select sharing app",
             fbAppId: facebookId);
    }

    public void Restart()
    {
        // Starts a new round of the same game mode.
        FlowManager.Instance.MenuGameModes.Play(_gc.GameModeData.Type);
    }
}
