// Stand-in for the Unity engine: the player loop (messages, activation, destruction, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (_methods.TryGetValue((type, name), out MethodInfo m)) return m;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
			return _methods[(type, name)] = m;
		}

		/// <summary>Sends a message found by reflection; exceptions are logged, as Unity does.</summary>
		internal static void Send(Object target, string message, object arg = null)
		{
			MethodInfo m = FindMethod(target.GetType(), message);
			if (m == null) return;
			try
			{
				object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
		}

		internal static void UpdateActivation(GameObject go)
		{
			if (go._destroyed) return;
			if (go.activeInHierarchy) ActivateTree(go); else DeactivateTree(go);
		}

		static void ActivateTree(GameObject go)
		{
			if (go._destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go._components.ToArray()) Activate(c);
			foreach (Transform child in go._transform._children.ToArray()) ActivateTree(child.gameObject);
		}

		internal static void Activate(Component c)
		{
			if (c._destroyed || !c._gameObject.activeInHierarchy) return;
			if (!c._awoken)
			{
				c._awoken = true;
				if (c is MonoBehaviour)
				{
					Serialization.ApplyDefaults(c, c._gameObject);
					Send(c, "Awake");
				}
			}
			if (c is MonoBehaviour && !c._onEnabled && !c._destroyed && c._gameObject.activeInHierarchy)
			{
				c._onEnabled = true;
				Send(c, "OnEnable");
			}
		}

		static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
				if (c._onEnabled) { c._onEnabled = false; Send(c, "OnDisable"); }
			StopCoroutines(null, c => c._owner._gameObject == go);
			foreach (Transform child in go._transform._children.ToArray()) DeactivateTree(child.gameObject);
		}

		internal static void DestroyLater(Object obj) => _toDestroy.Add(obj);

		internal static void DestroyNow(Object obj)
		{
			if (obj._destroyed) return;
			switch (obj)
			{
				case GameObject go:
					go._transform._parent?._children.Remove(go._transform);
					go._transform._parent = null;
					var tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
					foreach (GameObject g in tree)
						foreach (Component c in g._components.ToArray())
							if (c._onEnabled) { c._onEnabled = false; Send(c, "OnDisable"); }
					foreach (GameObject g in tree)
					{
						foreach (Component c in g._components.ToArray())
						{
							if (c._awoken && c is MonoBehaviour) Send(c, "OnDestroy");
							c._destroyed = true;
						}
						g._destroyed = true;
						Objects.Remove(g);
						StopCoroutines(null, c => c._owner._gameObject == g);
					}
					break;
				case Component c:
					if (c._onEnabled) { c._onEnabled = false; Send(c, "OnDisable"); }
					if (c._awoken && c is MonoBehaviour) Send(c, "OnDestroy");
					c._destroyed = true;
					c._gameObject._components.Remove(c);
					StopCoroutines(null, x => x._owner == c);
					break;
			}
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) { Debug.LogError("Coroutine routine is null"); return null; }
			if (owner == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { _owner = owner };
			c._stack.Push(routine);
			_coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c._done)
			{
				if (c._stack.Count == 0) { Finish(c); return; }
				IEnumerator top = c._stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(c); return; }
				if (c._done) return;
				if (!moved) { c._stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c._stack.Push(nested); continue; }
				c._wait = y;
				c._frame = Time.frameCount + 1;
				if (y is WaitForSeconds w) c._until = Time.time + w.m_Seconds;
				return;
			}
		}

		static void Finish(Coroutine c) { c._done = true; _coroutines.Remove(c); }

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in _coroutines.ToArray())
				if ((owner == null || ReferenceEquals(c._owner, owner)) && match(c)) Finish(c);
		}

		static bool Ready(Coroutine c)
		{
			if (Time.frameCount < c._frame) return false;
			switch (c._wait)
			{
				case WaitForSeconds _: return Time.time + 1e-4f >= c._until;
				case AsyncOperation op: return op.isDone;
				case Coroutine other: return other._done;
				// Any other yield resumes next frame, including WaitForEndOfFrame, which Unity
				// resumes at the end of the same frame.
				default: return true;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c._done) continue;
				if (c._owner._destroyed || !c._owner._gameObject.activeInHierarchy) { Finish(c); continue; }
				if (Ready(c)) Step(c);
			}
		}

		// The frame

		static IEnumerable<MonoBehaviour> Live() =>
			Objects.ToArray().SelectMany(go => go._components.ToArray()).OfType<MonoBehaviour>();
		static bool Runs(MonoBehaviour b) => !b._destroyed && b._awoken && b._gameObject.activeInHierarchy;

		/// <summary>
		/// Only Start and Update are sent each frame; Unity also sends FixedUpdate and LateUpdate.
		/// </summary>
		internal static void Frame()
		{
			Time.Advance(EngineHost.FrameTime);
			Input.BeginFrame();
			for (int pass = 0; pass < 10; pass++)
			{
				var starting = Live().Where(b => !b._started && Runs(b)).ToList();
				if (starting.Count == 0) break;
				foreach (MonoBehaviour b in starting)
					if (!b._started && Runs(b)) { b._started = true; Send(b, "Start"); }
			}
			foreach (MonoBehaviour b in Live().ToList())
				if (b._started && Runs(b)) Send(b, "Update");
			RunCoroutines();
			foreach (Object o in _toDestroy.ToArray()) { _toDestroy.Remove(o); DestroyNow(o); }
		}

		internal static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour b in Live().ToList())
				if (Runs(b)) Send(b, message, arg);
		}

		internal static void DestroyAll(Func<GameObject, bool> match)
		{
			foreach (GameObject go in Objects.Where(g => g._transform._parent == null && match(g)).ToArray()) DestroyNow(go);
			_toDestroy.RemoveAll(o => o._destroyed);
		}

		internal static void Reset()
		{
			DestroyAll(g => true);
			Objects.Clear();
			_coroutines.Clear();
			_toDestroy.Clear();
		}
	}
}
