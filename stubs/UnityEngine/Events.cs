// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent with runtime listeners, UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>Listeners are not persistent: Instantiate gives the clone an empty event, as Unity does for runtime listeners.</summary>
	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => _listeners.Add(call);
		public void RemoveAllListeners() => _listeners.Clear();
		public void Invoke() { foreach (UnityAction a in _listeners.ToArray()) a(); }
	}
}
