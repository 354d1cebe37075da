/*
 * Plays looping background music on an AudioSource it adds to itself, routed to a mixer group.
 * Play picks a random clip, and Play and Stop both fade through PlayCR. SetVolume01CR waits for
 * any running fade, so fades run one after another. Mute combines the caller's wish with the
 * UseMusic setting. While the source is muted, volume changes are stored and applied once it is
 * unmuted.
 */
namespace Lorrorio.RenmeFen {
using System.Collections;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.Audio;

public class MusicPlayer : IndestructibleSingletonBehaviour<MusicPlayer> {
	[SerializeField] private AudioClip[]      _clips;
	[SerializeField] private AudioMixerGroup  _musicGroup;

	private AudioSource _source;
	/// <summary>
	/// Wanted volume, kept even while muted so SetMute can restore it.
	/// </summary>
	private float _volume01;
	/// <summary>
	/// Busy flag that makes each fade wait for the one before it.
	/// </summary>
	private bool _settingVolume01;

	protected override void OnSingletonAwake() {
		_source = gameObject.AddComponent<AudioSource>();
		_source.outputAudioMixerGroup = _musicGroup;
		_source.loop = true;

		_volume01 = 1f;

		SetMute(!LocalSettings.UseMusic);
	}

	public void SetMute(bool mute) {
		// The setting wins: SetMute(false) still mutes when UseMusic is off.
		_source.mute = mute || !LocalSettings.UseMusic;

		// Reapplies the stored volume, which only reaches the source once it is unmuted.
		SetVolume01(_volume01);
	}

	public void Play(float volume01 = 1f, float fadeDuration = .5f) {
		// Picking the clip already playing does not restart it, because PlayCR only stops a
		// different clip.
		StartCoroutine(PlayCR(GetRandomClip(), volume01, fadeDuration));
	}

	public void Stop(float fadeDuration = .5f) {
		// A null clip fades out and stops a playing source, then its fade to 0 only waits out the
		// duration.
		StartCoroutine(PlayCR(null, 0, fadeDuration));
	}

	public void SetVolume01(float volume01) {
		_volume01 = volume01;

		// While muted the source keeps its old volume. Only _volume01 changes.
		if (!_source.mute) {
			_source.volume = _volume01;
		}
	}

	private IEnumerator SetVolume01CR(float volume01, float duration) {
		while (_settingVolume01) {
			yield return null;
		}

		_settingVolume01 = true;

		Duration timer = new Duration(duration, false);

		// Starts from the source's current volume, not _volume01, so a fade begun while muted
		// starts from the last applied level.
		float from = _source.volume;
		float to = volume01;

		while (!timer.IsDone()) {
			// Example: from 0.8 to 0 at progress 0.5 gives Mathf.Lerp(0.8, 0, 0.5) = 0.4.
			SetVolume01(Mathf.Lerp(from, to, timer.GetProgress01()));
			yield return null;
		}

		// Sets the exact target after the loop, so a fade always ends on it.
		SetVolume01(to);

		_settingVolume01 = false;
	}

	private IEnumerator PlayCR(AudioClip clip, float volume01, float fadeDuration) {
		// The current clip is faded out fully before it is stopped, so the switch has no audible
		// cut.
		if (_source.isPlaying && _source.clip != clip) {
			yield return StartCoroutine(SetVolume01CR(0f, fadeDuration));
			_source.Stop();
		}

		// A clip still playing at this point is the same clip, so it is left playing and only its
		// volume changes.
		if (clip != null && !_source.isPlaying) {
			_source.clip = clip;
			_source.Play();
		}

		yield return StartCoroutine(SetVolume01CR(volume01, fadeDuration));
	}

	/// <summary>
	/// Returns null when no clips are set. Play then fades volume without starting anything.
	/// </summary>
	private AudioClip GetRandomClip() => _clips != null && _clips.Length > 0 ? _clips[Random.Range(0, _clips.Length)] : null;
}
}
