namespace Lorrorio.Core {
using UnityEngine;

/// <summary>
/// A span of time from its creation, in scaled or unscaled time (unscaled runs while time is
/// paused).
/// </summary>
public struct Duration {
	private readonly float _start;
	private readonly float _seconds;
	private readonly bool _unscaled;

	public Duration(float seconds, bool unscaled) {
		_seconds = seconds;
		_unscaled = unscaled;
		_start = unscaled ? Time.unscaledTime : Time.time;
	}

	private float Elapsed => (_unscaled ? Time.unscaledTime : Time.time) - _start;

	public bool IsDone() {
		return Elapsed >= _seconds;
	}

	public float GetProgress01() {
		return _seconds > 0f ? Mathf.Clamp01(Elapsed / _seconds) : 1f;
	}
}

public static class Mathfx {
	/// <summary>
	/// Eases in and out between start and end (smoothstep of value, clamped to 0..1).
	/// </summary>
	public static float Hermite(float start, float end, float value) {
		value = Mathf.Clamp01(value);
		return Mathf.Lerp(start, end, value * value * (3f - 2f * value));
	}
}

/// <summary>
/// Waits until the given number of frames have started after the one it was made in.
/// </summary>
public class WaitForFrames : CustomYieldInstruction {
	private readonly int _endFrame;

	public WaitForFrames(int frames) {
		_endFrame = Time.frameCount + frames;
	}

	public override bool keepWaiting => Time.frameCount < _endFrame;
}
}
