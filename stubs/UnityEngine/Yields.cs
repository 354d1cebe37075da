// Stand-in for the Unity engine: Coroutine and the yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal string _method;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal float _until;
		internal int _frame;
		internal bool _done;
	}

	/// <summary>Scaled time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	/// <summary>Unscaled time; can be yielded again once finished.</summary>
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float _until = -1f;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (_until < 0f) _until = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup + 1e-4f < _until) return true;
				_until = -1f;
				return false;
			}
		}
		public override void Reset() => _until = -1f;
	}

	/// <summary>Done from a given frame on (a scene load is done one frame after it was asked for).</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal int _doneFrame;
		public bool isDone => Time.frameCount >= _doneFrame;
		public float progress => isDone ? 1f : 0.9f;
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}
