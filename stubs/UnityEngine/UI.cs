// Stand-in for the Unity engine: UnityEngine.UI components (Text, Image, RawImage, Button) holding their values.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public sealed class Text : Graphic
	{
		string _text = "";
		public string text { get => _text; set => _text = value ?? ""; }
	}

	public sealed class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public sealed class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	/// <summary>The host presses a button by invoking onClick when it is interactable.</summary>
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}
}
