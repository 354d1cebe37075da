// Stand-in for the Unity engine: Transform and RectTransform (hierarchy and placement).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;

		internal void CopyValues(Transform t) { _localPosition = t._localPosition; _localRotation = t._localRotation; }
		internal void CopyFrom(Transform t)
		{
			CopyValues(t);
			_parent = t._parent;
			if (_parent != null) _parent._children[_parent._children.IndexOf(t)] = this;
			_children.AddRange(t._children);
			foreach (Transform c in _children) c._parent = this;
		}

		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];
		bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t._parent) if (t == parent) return true;
			return false;
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent || (p != null && p.IsChildOf(this))) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			_parent?._children.Remove(this);
			_parent = p;
			p?._children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
			Engine.UpdateActivation(gameObject);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t._children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		/// <summary>Scale is always one here.</summary>
		public Vector3 position
		{
			get => _parent == null ? _localPosition : _parent.position + _parent.rotation * _localPosition;
			set => _localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
		}
		public Quaternion rotation
		{
			get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
			set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		/// <summary>
		/// Setter only here; in Unity, up can also be read.
		/// </summary>
		public Vector3 up { set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	/// <summary>
	/// No anchors, pivot or size here; Unity's RectTransform adds these for layout.
	/// </summary>
	public sealed class RectTransform : Transform { }
}
