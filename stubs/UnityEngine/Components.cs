// Stand-in for the Unity engine: built-in components (animation, audio, rendering, effects) as plain value holders.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{

	/// <summary>Clips finish at once: isPlaying is false right after Play.</summary>
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();
		public AnimationClip clip { get; set; }
		public bool isPlaying => false;
		public bool Play() => true;
		public bool Play(string animation) => true;
		public void Stop() { }
		public void Stop(string name) { }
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

	/// <summary>Parameters are kept by name hash; nothing animates.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();
		public static int StringToHash(string name) => name.GetHashCode();
		public void SetTrigger(string name) => SetTrigger(StringToHash(name));
		public void SetTrigger(int id) => _parameters[id] = true;
		public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
		public void SetInteger(int id, int value) => _parameters[id] = value;
	}

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}

	/// <summary>Play makes isPlaying true until Stop when looping, else for one frame. Nothing is heard.</summary>
	public sealed class AudioSource : Behaviour
	{
		bool _playing;
		int _until;
		public AudioClip clip { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying => _playing && (loop || Time.frameCount <= _until) && isActiveAndEnabled;
		public void Play() { _playing = true; _until = Time.frameCount + 1; }
		public void Stop() => _playing = false;
	}

	public sealed class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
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

	public sealed class ParticleSystem : Component
	{
		bool _playing;
		MainState _main = new MainState();
		public MainModule main => new MainModule(_main);
		public bool isPlaying => _playing;
		public void Play() => _playing = true;
		public void Stop() => _playing = false;
		public void Clear() { }


		class MainState { public MinMaxGradient startColor = new MinMaxGradient(Color.white); }

		public struct MainModule
		{
			readonly MainState _s;
			internal MainModule(object s) { _s = (MainState)s; }
			public MinMaxGradient startColor { get => _s.startColor; set => _s.startColor = value; }
		}

		[Serializable]
		public struct MinMaxGradient
		{
			public Color color { get; set; }
			public Gradient gradient { get; set; }
			public MinMaxGradient(Color color) { this.color = color; gradient = null; }
			public MinMaxGradient(Gradient gradient) { color = Color.white; this.gradient = gradient; }
			public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
			public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
		}
	}

	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha, time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	[Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
	}

	/// <summary>The host makes one from a string or bytes.</summary>
	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text ?? "")) { }
		public TextAsset(byte[] bytes) { _bytes = bytes ?? new byte[0]; }
		public byte[] bytes => _bytes;
		public string text => System.Text.Encoding.UTF8.GetString(_bytes);
		public override string ToString() => text;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}


	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
	}

}
