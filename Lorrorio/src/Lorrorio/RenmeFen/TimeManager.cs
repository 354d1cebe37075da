/*
 * Controls game speed and pausing through Unity's Time settings. Every change raises
 * SystemEvents.OnTimeScale.
 */
namespace Lorrorio.RenmeFen {
using Lorrorio.Core;
using UnityEngine;

public class TimeManager : IndestructibleSingletonBehaviour<TimeManager> {
	private float _fixedDeltaTime;
	/// <summary>
	/// Last scale set other than by a pause. UnPause restores it.
	/// </summary>
	private float _timeScale;

	/// <summary>
	/// Any zero time scale counts as paused, including one set with SetTimeScale(0).
	/// </summary>
	public bool IsPaused => Time.timeScale == 0f;

	protected override void OnSingletonAwake() {
		_fixedDeltaTime = Time.fixedDeltaTime;
		_timeScale = Time.timeScale;
	}

	public void SetTimeScale(float scale) {
		Time.timeScale = scale;
		// Physics steps scale with time. With a base of 0.02 and a scale of 0.5, fixedDeltaTime
		// becomes 0.01.
		Time.fixedDeltaTime = _fixedDeltaTime * scale;
		_timeScale = scale;

		SystemEvents.TriggerOnTimeScale();
	}

	public void Pause() {
		if (!IsPaused) {
			// Leaves _timeScale and fixedDeltaTime unchanged, so UnPause can return to the earlier
			// speed.
			Time.timeScale = 0f;

			SystemEvents.TriggerOnTimeScale();
		}
	}

	public void UnPause() {
		if (IsPaused) {
			Time.timeScale = _timeScale;

			SystemEvents.TriggerOnTimeScale();
		}
	}
}
}
