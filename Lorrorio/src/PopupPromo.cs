/*
 * Fills the promo popup with an image and an optional link. The close button always hides the
 * popup. The link button is shown and wired only when a non-empty URL is given.
 */
#region

using UnityEngine;
using UnityEngine.UI;
using Lorrorio.Core;

#endregion

public class PopupPromo : Popup
{
    [SerializeField] private RawImage _image;

    [SerializeField] private Button _linkBtn;

    [SerializeField] private Button _closeBtn;

    public void Setup(Texture2D texture = null, string linkUrl = null)
    {
        // Old listeners are cleared first so repeated `Setup` calls do not stack handlers on
        // either button.
        _closeBtn.onClick.RemoveAllListeners();
        _closeBtn.gameObject.SetActive(true);
        _closeBtn.onClick.AddListener(() => { FlowManager.Instance.HidePopup();});

        _linkBtn.onClick.RemoveAllListeners();
        _linkBtn.gameObject.SetActive(!string.IsNullOrEmpty(linkUrl));
        if (!string.IsNullOrEmpty(linkUrl))
            _linkBtn.onClick.AddListener(() => { Application.OpenURL(linkUrl); });

        // The default null texture leaves the image empty.
        _image.texture = texture;
    }
}
