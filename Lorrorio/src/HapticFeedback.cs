using UnityEngine;

public enum HapticFeedbackType
{
	ImpactLight
}

public interface IHapticFeedback
{
	void Init();
	void Trigger(HapticFeedbackType type);
}

/// <summary>
/// Android has one vibration, so every feedback type vibrates; the player's vibration setting turns it off.
/// </summary>
public class AndroidHapticFeedbackImp : IHapticFeedback
{
	public void Init()
	{
	}

	public void Trigger(HapticFeedbackType type)
	{
		if (LocalSettings.UseVibration)
		{
			Handheld.Vibrate();
		}
	}
}
