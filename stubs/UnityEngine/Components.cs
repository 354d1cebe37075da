// Stand-in for the Unity engine: built-in components (animation, audio, rendering, effects) as plain value holders.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{

	/// <summary>Clips finish at once: isPlaying is false right after Play.</summary>
	public sealed class Animation : Component
	{
		readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();
		public bool isPlaying => false;
		public bool Play(string animation) => true;
		public void Stop() { }
		public AnimationClip GetClip(string name)
		{
			if (!_clips.TryGetValue(name, out AnimationClip c)) _clips[name] = c = new AnimationClip { name = name };
			return c;
		}
	}

	public sealed class AnimationClip : Object
	{
		public void SampleAnimation(GameObject go, float time) { }
	}

	/// <summary>Nothing animates: parameters are not kept.</summary>
	public class Animator : Component
	{
		public static int StringToHash(string name) => name.GetHashCode();
		public void SetTrigger(int id) { }
		public void SetInteger(int id, int value) { }
	}

	public sealed class AudioClip : Object { }

	/// <summary>Play makes isPlaying true until Stop when looping, else for one frame. Nothing is heard.</summary>
	public sealed class AudioSource : Component
	{
		bool _playing;
		int _until;
		public AudioClip clip { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying => _playing && (loop || Time.frameCount <= _until) && _gameObject.activeInHierarchy;
		public void Play() { _playing = true; _until = Time.frameCount + 1; }
		public void Stop() => _playing = false;
	}

	public sealed class AudioListener : Component
	{
		public static bool pause { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public sealed class TrailRenderer : Renderer
	{
		public Gradient colorGradient { get; set; } = new Gradient();
		public void Clear() { }
	}


	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public float characterSize { get; set; } = 1f;
	}

	/// <summary>Nothing is drawn: playing and the start colour are not kept.</summary>
	public sealed class ParticleSystem : Component
	{
		public MainModule main => new MainModule();
		public void Play() { }
		public void Stop() { }

		public struct MainModule
		{
			public MinMaxGradient startColor { set { } }
		}

		public struct MinMaxGradient
		{
			public MinMaxGradient(Gradient gradient) { }
		}
	}

	[Serializable]
	public class Gradient { }

	/// <summary>The host makes one from a string.</summary>
	public class TextAsset : Object
	{
		public TextAsset(string text) { bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
		public byte[] bytes { get; }
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public sealed class Sprite : Object { }

}
