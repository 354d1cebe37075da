// Stand-in for the Unity engine: Coroutine and the yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour _owner;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal float _until;
		internal int _frame;
		internal bool _done;
	}

	/// <summary>Scaled time.</summary>
	public sealed class WaitForSeconds
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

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
		readonly float _time;
		float _until = -1f;
		public WaitForSecondsRealtime(float time) { _time = time; }
		public override bool keepWaiting
		{
			get
			{
				if (_until < 0f) _until = Time.realtimeSinceStartup + _time;
				if (Time.realtimeSinceStartup + 1e-4f < _until) return true;
				_until = -1f;
				return false;
			}
		}
		public override void Reset() => _until = -1f;
	}

	/// <summary>Done from a given frame on (a scene load is done one frame after it was asked for).</summary>
	public class AsyncOperation
	{
		internal int _doneFrame;
		internal bool isDone => Time.frameCount >= _doneFrame;
	}
}
