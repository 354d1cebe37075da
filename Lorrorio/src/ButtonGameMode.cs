/*
 * Decides which of three button variants a game-mode entry shows, based on the player's saved
 * state for that mode. UpdateState picks the variant. SwitchState turns on only the matching
 * GameObject and fills its localized label. For the ad variant, it also chooses between the
 * free-try group and the watch-ad group. Clicks go to the game-modes menu's Play.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.GMF.Flow;
using Lorrorio.Core;

public class ButtonGameMode : MonoBehaviour
{
	[SerializeField]
	private GameModeType _gameModeType;

	[Header("Button States")]
	[SerializeField]
	private GameObject _buttonUnlocked;
	[SerializeField]
	private GameObject _buttonLocked;
	[SerializeField]
	private GameObject _buttonAd;

	[Header("ButtonAd Groups")]
	[SerializeField]
	private GameObject _buttonAdGroupFree;
	[SerializeField]
	private GameObject _buttonAdGroupWatchAd;

	[Header("Localization")]
	[SerializeField]
	private FlowLocalizedText _txtUnlockedHighScore;
	[SerializeField]
	private FlowLocalizedText _txtLockedLevelUnlocked;

	public void UpdateState()
	{
		ProfileData data = Profile.Instance.Data;
		GameModeState gms = data.GameModeStates.Find(x=>x.GameModeType == _gameModeType);
		// A missing state record shows the ad variant, and so does a locked mode that is still
		// interactable. Only a locked, non-interactable mode shows the locked variant.
		if (gms == null || (!gms.Unlocked && gms.IsInteractable()))
		{
			SwitchState(ButtonState.Ad);
		} else if (gms.Unlocked) {
			SwitchState(ButtonState.Unlocked);
		} else {
			SwitchState(ButtonState.Locked);
		}
	}

	private void SwitchState(ButtonState state)
	{
		// The record is looked up again because only the chosen state is passed in. When it is
		// null, the high score shows 0 and the free-try group is chosen.
		GameModeState gms = Profile.Instance.Data.GameModeStates.Find(x=>x.GameModeType == _gameModeType);

		if (_buttonUnlocked != null)
		{
			_buttonUnlocked.SetActive(state == ButtonState.Unlocked);
			if (_txtUnlockedHighScore != null)
			{
				_txtUnlockedHighScore.SetTextKey("txt_highscore", gms == null ? 0 : gms.LifetimeHighScore);
			}
		}
		if (_buttonLocked != null)
		{
			_buttonLocked.SetActive(state == ButtonState.Locked);
			if (_txtLockedLevelUnlocked != null)
			{
				// The unlock level is displayed plus one, so a LevelUnlock of 4 shows as 5.
				_txtLockedLevelUnlocked.SetTextKey("txt_unlocklevel", LiveBalancingManager.Instance.Data.GameModes.Find(x=>x.Type == _gameModeType).LevelUnlock + 1);
			}
		}
		if (_buttonAd != null)
		{
			_buttonAd.SetActive(state == ButtonState.Ad);
			if (gms == null || gms.IsFreeTryAvailable())
			{
				_buttonAdGroupFree.SetActive(true);
				_buttonAdGroupWatchAd.SetActive(false);
			} else
			{
				_buttonAdGroupFree.SetActive(false);
				_buttonAdGroupWatchAd.SetActive(true);
			}
		}
	}

	public void OnClick()
	{
		FlowManager.Instance.MenuGameModes.Play(_gameModeType);
	}
}
