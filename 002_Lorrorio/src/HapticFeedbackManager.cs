using UnityEngine;

public class HapticFeedbackManager
{
    private IHapticFeedback _impl;

    public void Init()
    {
#if UNITY_ANDROID
		_impl = new AndroidHapticFeedbackImp();
#endif

		_impl.Init();
    }

	public void Trigger(HapticFeedbackType type)
	{
		_impl.Trigger(type);
	}
}
