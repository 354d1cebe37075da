/*
 * Plays a floating text effect: it writes one string into every TextMeshPro in _texts and then
 * plays a legacy Animation clip. Setup builds a localized laps message from a count. SetupText
 * shows any given text and can tint it with the HUD multiplier bar's current colour.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class LapsVFXComboDouble : MonoBehaviour
{
    [SerializeField] private TextMeshPro[] _texts;
    private Animation _animation;
    private ProgressBar bar;
    private string _showAnimName = "Anim_TextVFX_Show_Double";
    private void Awake()
    {
        _animation = GetComponent<Animation>();
    }

    public void Setup(int laps)
    {
        string text = "txt_lapsplus".Localize(laps);
        _showAnimName = "Anim_TextVFX_Show_Double";
        for (int i = 0; i < _texts.Length; i++)
        {
            _texts[i].text = text;
        }
        _animation.Play(_showAnimName);
    }

    public void SetupText(string textToShow, bool useMultColor = false)
    {
        // Stopping the clip first makes the next Play start it again from the beginning.
        _animation.Stop(_showAnimName);
        for (int i = 0; i < _texts.Length; i++)
        {
            _texts[i].text = textToShow;
            if (useMultColor)
            {
                if (bar == null)
                {
                    // The HUD bar is looked up once and then cached in bar.
                    bar = FlowManager.Instance.GameHud._multiplierProgressBar;
                }
                if (bar != null)
                {
                    // Only the first text element is given the bar colour, even though the loop
                    // visits every element.
                    _texts[0].color = bar.GetColor();
                }
            }
        }
        _showAnimName = "Anim_TextVFX_Show_Double";
        _animation.Play(_showAnimName);
    }
}
