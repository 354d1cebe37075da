// Stand-in for the Unity engine: GameObject (components, activation, RequireComponent).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _dontDestroyOnLoad;
		internal Type _placeholderFor;
		internal Transform _transform;
		internal string _scene = SceneManager.Current;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool join)
		{
			this.name = name;
			_transform = new Transform();
			Attach(_transform);
			Engine.Objects.Add(this);
			if (join) Engine.UpdateActivation(this);
		}

		public Transform transform => _transform;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => !_destroyed && _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			Engine.UpdateActivation(this);
		}

		internal void Attach(Component c)
		{
			c._gameObject = this;
			_components.Add(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			if (type == typeof(RectTransform)) return _transform is RectTransform rt ? rt : ReplaceTransform();
			if (type == typeof(Transform)) return _transform;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy) Engine.Activate(c);
			return c;
		}

		RectTransform ReplaceTransform()
		{
			var rt = new RectTransform();
			rt.CopyFrom(_transform);
			_components[_components.IndexOf(_transform)] = rt;
			rt._gameObject = this;
			_transform = rt;
			return rt;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		internal Component GetComponent(Type type) => _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));
		internal T[] GetComponents<T>() => _components.Where(c => !c._destroyed && c is T).Cast<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		internal T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go._transform._children.ToArray()) Collect(child.gameObject, includeInactive, list);
		}
		/// <summary>
		/// Parents are searched whether active or not, unlike Unity's GetComponentInParent without
		/// includeInactive, which skips inactive objects.
		/// </summary>
		internal T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t._parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}
	}
}
