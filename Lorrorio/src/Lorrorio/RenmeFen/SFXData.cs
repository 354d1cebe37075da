/*
 * Serializable sound effect settings that play a random clip through SFXPlayer. The pitch is
 * chosen between _minPitch and _maxPitch. Play keeps the AudioSource that SFXPlayer returns, so
 * that Stop and SetVolume01 can act on that same source later.
 */
namespace Lorrorio.RenmeFen
{
	using Lorrorio.Core;
	using System;
	using UnityEngine;

	[Serializable]
	public class SFXData
	{
		[SerializeField] private AudioClip[] _clips;
		[SerializeField] private bool        _game     = true;
		[SerializeField] private float       _minPitch = 1f;
		[SerializeField] private float       _maxPitch = 1f;
		[SerializeField] private bool        _loop;
		[SerializeField] private bool        _voice;

		/// <summary>
		/// Source from the last Play. It can be null when SFXPlayer refused the play, for example
		/// while a voice was still playing.
		/// </summary>
		private AudioSource _sourceUsed;

		public void Play(float volume01 = 1f)
		{
			AudioClip clip = GetRandomClip();
			if (clip != null && SFXPlayer.Exists)
			{
				float pitch = UnityEngine.Random.Range(_minPitch, _maxPitch);

				// A looping sound played again stops the source it still holds first.
				if (_loop)
				{
					Stop();
				}

				// _game chooses the game or menu mixer group, and _voice asks SFXPlayer for voice
				// gating.
				_sourceUsed = SFXPlayer.Instance.Play(clip, pitch, _loop, _game, _voice);

				SetVolume01(volume01);
			}
		}

		public void Stop()
		{
			if (SFXPlayer.Exists)
			{
				SFXPlayer.Instance.Stop(_sourceUsed);

				// Volume is reset to 1 before the source is released, so its next user does not
				// inherit a lowered level.
				SetVolume01(1f);
				_sourceUsed = null;
			}
		}

		/// <summary>
		/// Does nothing when no source is held.
		/// </summary>
		public void SetVolume01(float volume01)
		{
			if (_sourceUsed != null)
			{
				_sourceUsed.volume = volume01;
			}
		}

		private AudioClip GetRandomClip() => _clips != null && _clips.Length > 0 ? _clips[UnityEngine.Random.Range(0, _clips.Length)] : null;
	}
}
