using UnityEngine;

public class HapticFeedbackManager
{
    private IHapticFeedback _impl;

    public void Init()
    {
#if UNITY_ANDROID
		_impl = new AndroidHapticFeedbackImp();
#elif UNITY_IOS
		_impl = new IOSHapticFeedbackImpl();
#endif

		_impl?.Init();
    }

	public void Trigger(HapticFeedbackType type)
	{
		_impl?.Trigger(type);
	}
}
