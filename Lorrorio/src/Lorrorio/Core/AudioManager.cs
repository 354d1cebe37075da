namespace Lorrorio.Core {
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : IndestructibleSingletonBehaviour<AudioManager> {
	[SerializeField] private AudioMixerSnapshot _defaultSnapshot;
	[SerializeField] private AudioMixerSnapshot _pauseSnapshot;
	[SerializeField] private float _transitionTime = 0.2f;

	private AudioMixerSnapshot _snapshot;

	public AudioMixerSnapshot PauseSnapshot => _pauseSnapshot;

	/// <summary>
	/// The mixer's current snapshot; setting one transitions the mixer to it (null is kept but
	/// changes nothing).
	/// </summary>
	public AudioMixerSnapshot Snapshot {
		get => _snapshot;
		set {
			_snapshot = value;
			if (value != null) {
				value.TransitionTo(_transitionTime);
			}
		}
	}

	protected override void OnSingletonAwake() {
		_snapshot = _defaultSnapshot;
	}
}
}
