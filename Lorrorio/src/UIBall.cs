using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ball drawn in the UI, such as the next ball on the game HUD.
/// </summary>
public class UIBall : MonoBehaviour
{
	[SerializeField] private Image _image;
	[SerializeField] private Text _caption;

	public void Setup(BallData data)
	{
		_image.color = data.Color;
		_caption.text = data.Caption;
		_caption.color = data.FontColor;
	}
}
