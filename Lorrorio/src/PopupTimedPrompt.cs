/*
 * Prompt with a countdown bar that calls the close action when time runs out, unless the timer was
 * cancelled or the popup started hiding. Buttons are filled slot by slot as in PopupPrompt.
 */
using Lorrorio.GMF.Flow;
using System.Collections;
using UnityEngine;

public class PopupTimedPrompt : Popup
{
    [SerializeField] private FlowLocalizedText _title;
    [SerializeField] private ProgressBar _bar;
    [SerializeField] private PromptButton[] _promptButtons;

    private float _time;
    private System.Action _close;
    /// <summary>
    /// True while the countdown runs; clearing it both stops the loop and suppresses the close
    /// call.
    /// </summary>
    private bool _waiting;

    public void Setup(string titleKey, float time, System.Action close, params PromptButton.PromptButtonData[] buttons)
    {
        _time = time;
        _close = close;
        // Reset here so a reused popup starts with a fresh, empty bar.
        _waiting = false;
        _title.SetTextKey(titleKey);
        _bar.SetValue01(0f, false);

        for (int i = 0; i < _promptButtons.Length; i++)
        {
            var b = _promptButtons[i];
            if (b != null)
            {
                if (i < buttons.Length)
                {
                    b.gameObject.SetActive(true);
                    b.Setup(buttons[i]);
                }
                else
                {
                    b.gameObject.SetActive(false);
                }
            }
        }
    }

    public void CancelTimer()
    {
        _waiting = false;
    }

    protected override void OnShown()
    {
        // The countdown starts only once the popup is fully shown.
        StartCoroutine(WaitCR());
    }

    private IEnumerator WaitCR()
    {
        _waiting = true;

        Duration delay = new Duration(_time, true);
        while (_waiting && !delay.IsDone())
        {
            // The bar drains with easing from full at progress 0 to empty at progress 1.
            _bar.SetValue01(Mathfx.Hermite(1f, 0f, delay.GetProgress01()), false);
            yield return null;
        }

        // Only an uncancelled countdown that reached its end calls close.
        if (_waiting && _close != null)
        {
            _close();
        }

        _waiting = false;
    }

    protected override void OnWillHide()
    {
        // Hiding before expiry cancels the timer, so close does not also fire from the countdown.
        CancelTimer();
    }
}
