/*
 * Pools AudioSource components on its own object and plays clips on them. One-shot sounds come
 * from a plain pool and looping sounds from a managed pool that is handed sources back on Stop. A
 * single voice slot stops a new voice from starting while the last one is still playing. Mute
 * combines the caller's request with the UseSFX setting.
 */
namespace Lorrorio.RenmeFen {
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.Audio;

public class SFXPlayer : IndestructibleSingletonBehaviour<SFXPlayer> {
	private const int _poolInitialSize = 32;
	private const int _loopInitialSize = 4;

	[SerializeField] private AudioMixerGroup  _gameGroup;
	[SerializeField] private AudioMixerGroup  _menuGroup;

	private Pool<AudioSource> _audioSources;
	private ManagedPool<AudioSource> _loopingSources;
	/// <summary>
	/// Last source used for a voice, checked to gate new voices.
	/// </summary>
	private AudioSource _voiceSource;

	private void Start() {
		_audioSources = new Pool<AudioSource>(_poolInitialSize, () => gameObject.AddComponent<AudioSource>());
		_loopingSources = new ManagedPool<AudioSource>(_loopInitialSize,
			() => {
				AudioSource source = gameObject.AddComponent<AudioSource>();
				source.loop = true;

				return source;
			});
		_voiceSource = null;

		SetMute(!LocalSettings.UseSFX);
	}

	public void SetMute(bool mute) {
		// UseSFX off forces mute whatever the caller asks.
		bool effectiveMute = mute || !LocalSettings.UseSFX;
		_audioSources.ForEach(s => s.mute = effectiveMute);
		_loopingSources.ForEach(s => s.mute = effectiveMute);
	}

	public void PlayInGame(AudioClip clip, float pitch = 1f, bool isVoice = false) => Play(clip, pitch, inGame: true, isVoice: isVoice);

	public void PlayInMenu(AudioClip clip, float pitch = 1f) => Play(clip, pitch, inGame: false);

	public AudioSource Play(AudioClip clip, float pitch = 1f, bool loop = false, bool inGame = true, bool isVoice = false) {
		// Returns null without playing while the last voice is still playing.
		if (isVoice && _voiceSource != null && _voiceSource.isPlaying) {
			return null;
		}

		AudioSource result = null;
		if (loop) {
			result = _loopingSources.Get();
		} else {
			// Takes up to three sources, stopping at the first idle one. If all three are playing,
			// the last one taken is reused and its current sound is cut off.
			for(int i = 0; i < 3; ++i) {
				result = _audioSources.Get();
				if (result != null && !result.isPlaying) {
					break;
				}
			}
		}

		if (result != null) {
			// Each play resets the group, clip, pitch and volume, because pooled sources keep
			// settings from earlier uses.
			result.outputAudioMixerGroup = inGame ? _gameGroup : _menuGroup;
			result.clip = clip;
			result.pitch = pitch;
			result.volume = 1f;
			result.Play();

			if (isVoice) {
				_voiceSource = result;
			}
		}

		return result;
	}

	public void Stop(AudioSource source) {
		if (source != null) {
			source.Stop();
			// Only looping sources go back to the managed pool. One-shot sources are just stopped.
			if (source.loop) {
				_loopingSources.Free(source);
			}
		}
	}
}
}
