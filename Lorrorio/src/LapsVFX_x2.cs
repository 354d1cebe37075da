/*
 * Plays the x2 floating text effect by writing the same string into every TextMeshPro in _texts
 * and playing a legacy Animation clip. Setup shows a localized laps message for a count. SetupText
 * writes textX into every element and can tint each one with the HUD multiplier bar's colour.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class LapsVFX_x2 : MonoBehaviour
{
    [SerializeField] private TextMeshPro[] _texts;
    private Animation _animation;
    private ProgressBar bar;
    private string _showAnimName = "Anim_TextVFX_Show_x2";
    private void Awake()
    {
        _animation = GetComponent<Animation>();
    }

    public void Setup(int laps)
    {
        string text = "txt_lapsplus".Localize(laps);
        _showAnimName = "Anim_TextVFX_Show_x2";
        for (int i = 0; i < _texts.Length; i++)
        {
            _texts[i].text = text;
        }
        _animation.Play(_showAnimName);
    }

    public void SetupText(string textToShow, string textX, bool useMultColor = false)
    {
        // Stopping the clip first makes the next Play start again from the beginning.
        _animation.Stop(_showAnimName);
        for (int i = 0; i < _texts.Length; i++)
        {
            _texts[i].text = textX;
            if (useMultColor)
            {
                if(bar == null)
                {
                    // The HUD bar is looked up once and then cached in bar.
                    bar = FlowManager.Instance.GameHud._multiplierProgressBar;
                }
                if (bar != null)
                {
                    // Every element gets the bar colour, not just the first.
                    _texts[i].color = bar.GetColor();
                }
            }
        }
        _showAnimName = "Anim_TextVFX_Show_x2";
        _animation.Play(_showAnimName);
    }
}
