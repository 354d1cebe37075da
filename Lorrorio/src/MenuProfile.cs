/*
 * Runs the profile screen. Each time it opens, it fills the avatar image, the nickname and the
 * stats from the current profile data. The nickname switches between a read-only label and an
 * input field, so the player can edit the name and save it to local storage.
 */
using DRAVETIA;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

public class MenuProfile : Menu 
{
	[SerializeField]
	private PlayerStats _stats;
	
	[SerializeField]
	private Image _avatarIcon;
	
	[SerializeField]
	private InputField _nicknameInput;
	
	[SerializeField]
	private Text _nicknamePlaceholder;

	protected override void OnWillShow()
	{
		AdsManager.Instance.ShowBanner();
		_avatarIcon.sprite = LiveBalancingManager.Instance.Data.GetAvatarData(Profile.Instance.Data.AvatarId).Image;
		// The field stays hidden and the label shows the saved name until EditUserName swaps them.
		_nicknameInput.gameObject.SetActive(false);
		_nicknameInput.text = Profile.Instance.Data.Nickname;
		_nicknamePlaceholder.text = Profile.Instance.Data.Nickname;
		
		_stats.LoadStats(Profile.Instance.Data);
	}
	
	public void ShowMainMenu()
	{
		FlowManager.Instance.SwitchMenu(FlowManager.Instance.MenuMain);
	}
	
	public void ShowPopupAvatar()
	{
		FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupAvatar);
	}
	
	public void EditUserName()
	{
		_nicknamePlaceholder.gameObject.SetActive(false);
		_nicknameInput.gameObject.SetActive(true);
		_nicknameInput.ActivateInputField();
	}
	
	public void SaveUserName()
	{
		// The field's text is stored as it is, saved locally, and only then copied back into the
		// label.
		Profile.Instance.Data.Nickname = _nicknameInput.text;
		Profile.Instance.SaveLocal();
		_nicknamePlaceholder.text = Profile.Instance.Data.Nickname;
		
		_nicknameInput.gameObject.SetActive(false);
		_nicknamePlaceholder.gameObject.SetActive(true);
	}
}
