/// <summary>
/// Closing this popup starts a Weekly game, then hides the popup.
/// </summary>
public class PopupBooster : Popup
{
	public void HidePopup()
	{
		FlowManager.Instance.MenuGameModes.Play(GameModeType.Weekly);
		FlowManager.Instance.HidePopup();
	}
}
