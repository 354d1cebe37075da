// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent with runtime listeners, UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		public abstract void RemoveAllListeners();
	}

	/// <summary>Listeners are not persistent: Instantiate gives the clone an empty event, as Unity does for runtime listeners.</summary>
	[Serializable]
	public abstract class UnityEventBase<TAction> : UnityEventBase where TAction : Delegate
	{
		[NonSerialized] protected readonly List<TAction> _listeners = new List<TAction>();
		public void AddListener(TAction call) => _listeners.Add(call);
		public void RemoveListener(TAction call) => _listeners.Remove(call);
		public override void RemoveAllListeners() => _listeners.Clear();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase<UnityAction>
	{
		public void Invoke() { foreach (UnityAction a in _listeners.ToArray()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
	{
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in _listeners.ToArray()) a(arg0); }
	}
}
