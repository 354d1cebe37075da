/*
 * Adapts the shared haptic interface to the iOS feedback singleton, converting each requested type
 * with ConvertEnum.
 */
using UnityEngine;
using DRAVETIA.Core.Extensions;

public class IOSHapticFeedbackImpl : IHapticFeedback 
{
	private iOSHapticFeedback _instance;

	#region HapticFeedbackGenerator
	public void Init()
	{
		_instance = iOSHapticFeedback.Instance;
	}

	public void Trigger( HapticFeedbackType type )
	{
		_instance.Trigger(type.ConvertEnum<iOSHapticFeedback.iOSFeedbackType>());
	}
	#endregion
}
