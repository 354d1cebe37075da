// Stand-in for the Unity engine: UnityEngine.Audio (mixer groups and snapshots as blank assets).
namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }

	public class AudioMixerSnapshot : Object
	{
		/// <summary>The transition completes at once; nothing is heard.</summary>
		public void TransitionTo(float timeToReach) { }
	}
}
