// Stand-in for the Unity engine: Input (touches and keys that the host injects for one frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Vector2? _pendingTouch;
		static readonly List<KeyCode> _pendingKeys = new List<KeyCode>();
		static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		static Touch[] _touches = new Touch[0];
		static bool _mouseDown, _mouseHeld, _mouseUp;

		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount => _touches.Length;
		public static Touch GetTouch(int index) => _touches[index];
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) => button == 0 && _mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && _mouseUp;
		public static bool GetKeyUp(KeyCode key) => _keys.Contains(key);

		internal static void InjectTouch(Vector2 position) => _pendingTouch = position;
		internal static void InjectKey(KeyCode key) => _pendingKeys.Add(key);

		/// <summary>A touch begins in one frame (mouse button 0 down) and ends in the next (mouse button 0 up).</summary>
		internal static void BeginFrame()
		{
			_keys.Clear();
			_keys.UnionWith(_pendingKeys);
			_pendingKeys.Clear();
			bool ending = _mouseDown;
			_mouseDown = _mouseHeld = _mouseUp = false;
			_touches = new Touch[0];
			if (_pendingTouch.HasValue)
			{
				mousePosition = new Vector3(_pendingTouch.Value.x, _pendingTouch.Value.y, 0f);
				_pendingTouch = null;
				_mouseDown = _mouseHeld = true;
				_touches = new[] { new Touch { position = mousePosition, phase = TouchPhase.Began } };
			}
			else if (ending)
			{
				_mouseUp = true;
				_touches = new[] { new Touch { position = mousePosition, phase = TouchPhase.Ended } };
			}
		}

		internal static void Reset()
		{
			_pendingTouch = null; _pendingKeys.Clear(); _keys.Clear(); _touches = new Touch[0];
			_mouseDown = _mouseHeld = _mouseUp = false; mousePosition = Vector3.zero; multiTouchEnabled = true;
		}
	}

	public enum KeyCode { Escape = 27 }
}
