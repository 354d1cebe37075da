/*
 * Heads-up display for a running game. Its setters push laps, score, high score, multiplier,
 * multiplier progress and the next ball into UI widgets. Both Escape and the application being
 * paused open the pause popup, but only while this menu is the flow manager's current menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.GMF.Flow;
using Lorrorio.Core;

public class GameHud : Menu
{
	[SerializeField]
	private Text _laps;
	[SerializeField]
	private GameObject _endlessTag;
	[SerializeField]
	private UIHighScoreIndicator _highscore;
	[SerializeField]
	private Text _score;
	[SerializeField]
	private Text _multipler;
	[SerializeField]
	private UIBall _nextBall;
	[SerializeField]
	private ProgressBar _multiplierProgressBar;
	[SerializeField]
	private Image _multiplierBarImg;

	[SerializeField]
	private Color[] _multiplierBarImgColors;

	public void SetLaps(int laps)
	{
		_laps.text = laps.ToString();
	}

	public void SetEndless(bool endless)
	{
		// Endless mode hides the lap counter and shows the endless tag in its place.
		_laps.gameObject.SetActive(!endless);
		_endlessTag.SetActive(endless);
	}

	public void SetScore(int score)
	{
		_score.text = score.ToString();
	}

	public void SetHighScore(int score)
	{
		_highscore.SetScore(score, false, 0.0f);
	}

	public void SetMultiplier(int multiplier)
	{
		_multipler.text = string.Format("X{0}", multiplier);
		if (_multiplierBarImgColors.Length > 0)
		{
			// Multiplier 1 maps to the first color, and values past the end reuse the last one.
			// With three colors, a multiplier of 5 clamps 4 down to index 2.
			int idx = Mathf.Clamp(multiplier - 1, 0, _multiplierBarImgColors.Length-1);
			_multiplierBarImg.color = _multiplierBarImgColors[idx];
		}
	}

	public void SetNextBall(BallData data)
	{
		_nextBall.Setup(data);
	}

	public void SetMultiplierProgress(float progress01)
	{
		_multiplierProgressBar.SetValue01(progress01, false, 0f);
	}

	public void GoToHelp()
	{
		PopupHelp popupHelp = FlowManager.Instance.PopupHelp;
		popupHelp.Setup(0);
		FlowManager.Instance.ShowPopup(popupHelp);
	}

	public void GoToPause()
	{
		FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupPause);
	}

	void OnApplicationPause(bool pause)
	{
		if (pause && FlowManager.Instance.IsCurrentMenu(this))
		{
			GoToPause();
		}
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (FlowManager.Instance.IsCurrentMenu(this))
			{
				GoToPause();
			}
		}
	}
}
