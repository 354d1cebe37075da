/*
 * Rebuilds the avatar chooser each time it opens. Old entries are destroyed, then one selector is
 * made from the prefab per avatar in the balancing data. Each avatar's unlock state is written to
 * the profile from the player's visual level.
 */
using DRAVETIA;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

public class PopupAvatar : Popup
{
	public Color AvatarOffColor;
	public Sprite AvatarLockedImage;
	
	[SerializeField]
	private Transform _root;
	
	[SerializeField]
	private GameObject _avatarPrefab;
	
	protected override void OnWillShow()
	{
		DestroyEntries();

		var visualLevel = Profile.Instance.Data.VisualLevel;
		for (int i = 0; i < LiveBalancingManager.Instance.Data.AvatarData.Length; i++)
		{
			AvatarData avatar = LiveBalancingManager.Instance.Data.AvatarData[i];
			// An avatar is unlocked when its level is at most the visual level; for example,
			// unlockLevel 5 at level 5 is unlocked.
			var isUnlocked = avatar.unlockLevel <= visualLevel;
			
			Profile.Instance.Data.SetAvatarState(avatar.Id, isUnlocked);
			var avatarClone = Instantiate(_avatarPrefab, _root);
			var avatarSelector = avatarClone.GetComponent<UIAvatarSelector>();
			avatarSelector.Set(avatar);
		}
		
		base.OnWillShow();
	}

	private void DestroyEntries()
	{
		foreach (Transform child in _root)
		{
			GameObject.Destroy(child.gameObject);
		}
	}

	public void ClosePopup()
	{
		FlowManager.Instance.HidePopup();
	}
}
