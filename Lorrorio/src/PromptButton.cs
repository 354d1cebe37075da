using System;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup button set up from code: caption key, optional icon, highlight and click action.
/// </summary>
[RequireComponent(typeof(Button))]
public class PromptButton : MonoBehaviour
{
	[SerializeField] private FlowLocalizedText _caption;
	[SerializeField] private Image _icon;
	[SerializeField] private GameObject _highlight;

	public void Setup(PromptButtonData data)
	{
		Button button = GetComponent<Button>();

		_caption.SetTextKey(data.Caption);
		_icon.sprite = data.Sprite;
		_icon.gameObject.SetActive(data.Sprite != null);
		_highlight.SetActive(data.ShowHighlight);

		button.interactable = data.Interactable;
		button.onClick.RemoveAllListeners();
		if (data.OnClick != null)
		{
			button.onClick.AddListener(() => data.OnClick());
		}
	}

	public class PromptButtonData
	{
		public string Caption;
		public Sprite Sprite;
		public bool Interactable = true;
		public bool ShowHighlight;
		public Action OnClick;
	}
}
