using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIHighScoreIndicator : MonoBehaviour
{
	[SerializeField] private Text _score;

	private int _value;

	/// <summary>
	/// Animated, the number counts up from the score shown before over duration seconds.
	/// </summary>
	public void SetScore(int score, bool animate, float duration)
	{
		StopAllCoroutines();
		if (animate && duration > 0f && gameObject.activeInHierarchy)
		{
			StartCoroutine(CountCR(_value, score, duration));
		}
		else
		{
			Show(score);
		}
	}

	private IEnumerator CountCR(int from, int to, float duration)
	{
		Duration timer = new Duration(duration, false);
		while (!timer.IsDone())
		{
			Show(Mathf.FloorToInt(Mathfx.Hermite(from, to, timer.GetProgress01())));
			yield return null;
		}

		Show(to);
	}

	private void Show(int score)
	{
		_value = score;
		_score.text = score.ToString();
	}
}
