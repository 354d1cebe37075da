namespace Lorrorio.Core {
using UnityEngine;

public struct SimTouch {
	public TouchPhase Phase;
	public Vector2 Position;
}

public static class TouchUtils {
	/// <summary>
	/// Reads touch <paramref name="index"/>, or the left mouse button standing in for it. With no
	/// touch or mouse press, and while UI input is blocked, the phase is Canceled.
	/// </summary>
	public static void UpdateSimTouch(ref SimTouch touch, int index) {
		if (UIManager.IsBlocked) {
			touch.Phase = TouchPhase.Canceled;
			return;
		}

		if (Input.touchCount > index) {
			Touch t = Input.GetTouch(index);
			touch.Phase = t.phase;
			touch.Position = t.position;
			return;
		}

		Vector2 mouse = Input.mousePosition;
		if (Input.GetMouseButtonDown(0)) {
			touch.Phase = TouchPhase.Began;
		} else if (Input.GetMouseButtonUp(0)) {
			touch.Phase = TouchPhase.Ended;
		} else if (Input.GetMouseButton(0)) {
			touch.Phase = mouse == touch.Position ? TouchPhase.Stationary : TouchPhase.Moved;
		} else {
			touch.Phase = TouchPhase.Canceled;
		}
		touch.Position = mouse;
	}
}
}
