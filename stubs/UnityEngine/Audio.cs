// Stand-in for the Unity engine: UnityEngine.Audio (mixer groups and snapshots as blank assets).
namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		public AudioMixerSnapshot currentSnapshot { get; internal set; }
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; set; }
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer { get; set; }
		/// <summary>The transition completes at once.</summary>
		public void TransitionTo(float timeToReach)
		{
			if (audioMixer != null) audioMixer.currentSnapshot = this;
		}
	}
}
