/*
 * Shows a laps-gained message. Setup localizes the text with the lap count, writes the same string
 * into every text mesh and plays the show clip. It relies on Awake having cached the Animation
 * component first.
 */
using Lorrorio.Core;
using UnityEngine;

//http://docs.unity3d.com/ScriptReference/RequireComponent.html
[RequireComponent(typeof(Animation))] //is dependent on having a Animation component on the same GameObject
public class LapsVFX : MonoBehaviour
{
    [SerializeField] private TextMesh[] _texts;

    private Animation _animation;

    private const string _showAnimName = "Anim_LapsVFX_Show";

    private void Awake()
    {
        _animation = GetComponent<Animation>();
    }

    public void Setup(int laps)
    {
        string text = "txt_lapsplus".Localize(laps);

        for (int i = 0; i < _texts.Length; i++)
        {
            _texts[i].text = text;
        }

        _animation.Play(_showAnimName);
    }
}
