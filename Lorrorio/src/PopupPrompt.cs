/*
 * Generic prompt filled by Setup with a title, an optional message, a close action, an optional
 * pooled content prefab and up to as many buttons as there are slots. The shorter and the colour
 * overloads both route into the full Setup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DRAVETIA.Core;
using Lorrorio.GMF.Flow;
using Lorrorio.Core;

public class PopupPrompt : Popup
{
    [SerializeField] private FlowLocalizedText _title;
    [SerializeField] private FlowLocalizedText _msg;
    [SerializeField] private RectTransform _content;
    [SerializeField] private Image _background;
    [SerializeField] private Button _closeBtn;
    [SerializeField] private PromptButton[] _promptButtons;

    public void Setup(string titleKey, string msgKey, Action close, params PromptButton.PromptButtonData[] buttons)
    {
        Setup(titleKey, msgKey, close, null, buttons);
    }

    public void Setup(string titleKey, string msgKey, Action close, RectTransform content, params PromptButton.PromptButtonData[] buttons)
    {
        _title.SetTextKey(titleKey);
        _msg.SetTextKey(msgKey);
        // An empty or null message key hides the message text.
        _msg.gameObject.SetActive(!string.IsNullOrEmpty(msgKey));
        // Cleared first so a reused popup does not run close actions from earlier setups.
        _closeBtn.onClick.RemoveAllListeners();
        _closeBtn.onClick.AddListener(() => { close(); });

        // Returns content from a previous setup to the pool; counting down keeps indexes valid if
        // freeing detaches children.
        for (int i = _content.childCount - 1; i >= 0; i--)
        {
            GamePool.Instance.Free(_content.GetChild(i).gameObject);
        }
        _content.gameObject.SetActive(content != null);
        if (content != null)
        {
            GameObject con = GamePool.Instance.Get(content.gameObject, 4);
            // False keeps the prefab's local layout values under the content holder.
            con.GetComponent<RectTransform>().SetParent(_content, false);
        }

        for (int i = 0; i < _promptButtons.Length; i++)
        {
            var b = _promptButtons[i];
            if (b != null)
            {
                // Extra data beyond the slots is ignored; slots with no data are hidden, e.g. 3
                // slots and 1 button shows slot 0 only.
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

    public void Setup(string titleKey, string msgKey, Action close, RectTransform content, Color bgColor, params PromptButton.PromptButtonData[] buttons)
    {
        // Only this overload sets the background, so others keep whatever colour was last set.
        _background.color = bgColor;
        Setup(titleKey, msgKey, close, content, buttons);
    }
}
