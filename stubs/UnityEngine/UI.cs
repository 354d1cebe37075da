// Stand-in for the Unity engine: UnityEngine.UI components (Text, Image, RawImage, Button) holding their values.
using System;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public abstract class MaskableGraphic : Graphic { }

	public sealed class Text : MaskableGraphic
	{
		string _text = "";
		public string text { get => _text; set => _text = value ?? ""; }
	}

	public sealed class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public sealed class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	/// <summary>The host presses a button by invoking onClick when it is interactable.</summary>
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
}
