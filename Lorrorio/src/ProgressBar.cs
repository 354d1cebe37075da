using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
	[SerializeField] private Image _fill;

	private float _value01;

	/// <summary>
	/// Animated changes fill over duration seconds of game time; a new call replaces a running one.
	/// </summary>
	public void SetValue01(float value01, bool animate, float duration = 0f)
	{
		StopAllCoroutines();
		if (animate && duration > 0f && gameObject.activeInHierarchy)
		{
			StartCoroutine(FillCR(_value01, Mathf.Clamp01(value01), duration));
		}
		else
		{
			Show(Mathf.Clamp01(value01));
		}
	}

	private IEnumerator FillCR(float from, float to, float duration)
	{
		Duration timer = new Duration(duration, false);
		while (!timer.IsDone())
		{
			Show(Mathf.Lerp(from, to, timer.GetProgress01()));
			yield return null;
		}

		Show(to);
	}

	private void Show(float value01)
	{
		_value01 = value01;
		_fill.fillAmount = value01;
	}
}
