// Stand-in for the Unity engine: Object (null semantics, Instantiate, Destroy, Find) and ScriptableObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		internal readonly int _id = ++_nextId;
		internal bool _destroyed;
		internal bool _destroyPending;
		string _name = "";

		public virtual string name { get => _name; set => _name = value; }
		public override string ToString() => name + " (" + GetType().Name + ")";

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
		public override int GetHashCode() => _id;

		public static T Instantiate<T>(T original) where T : Object => (T)Serialization.Instantiate(original);

		/// <summary>Destruction happens at the end of the current frame, as in Unity.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj._destroyPending) return;
			obj._destroyPending = true;
			Engine.DestroyLater(obj);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child is accepted here and its root is kept; Unity only accepts root objects and
			// warns for a child.
			if (go != null) go.transform.root.gameObject._dontDestroyOnLoad = true;
		}

		/// <summary>Active objects only.</summary>
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var result = new List<T>();
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (go._destroyed || !go.activeInHierarchy) continue;
				if (go is T g) result.Add(g);
				foreach (Component c in go._components)
					if (!c._destroyed && c is T t) result.Add(t);
			}
			return result.ToArray();
		}
	}


	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			var so = (T)Activator.CreateInstance(typeof(T), true);
			so.name = "";
			Serialization.ApplyDefaults(so, null);
			Engine.Send(so, "Awake");
			Engine.Send(so, "OnEnable");
			return so;
		}
	}
}
