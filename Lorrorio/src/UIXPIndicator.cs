using Lorrorio.GMF.Flow;
using UnityEngine;

/// <summary>
/// Shows the level an XP total reaches (one-based) and the progress towards the next level.
/// </summary>
public class UIXPIndicator : MonoBehaviour
{
	[SerializeField] private FlowLocalizedText _level;
	[SerializeField] private ProgressBar _progress;

	public void Setup(int xp)
	{
		SetXP(xp);
	}

	public void SetXP(int xp)
	{
		XPData xpData = LiveBalancingManager.Instance.Data.XPData;
		int level = xpData.GetLevel(xp);
		int from = xpData.GetXpAtLevel(level);
		int to = xpData.GetXpAtLevel(level + 1);

		_level.SetTextKey("txt_level", level + 1);
		// The last level has nowhere to go, so its bar stays full.
		_progress.SetValue01(to > from ? (float)(xp - from) / (to - from) : 1f, false);
	}
}
