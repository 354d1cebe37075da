namespace Lorrorio.GMF.Flow {
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A screen's visibility. Hiding only marks it hidden and raises events: the GameObject stays
/// active, so its Updates and coroutines keep running. Showing activates the GameObject first when
/// it is inactive, so its Awake can register listeners before the events.
/// </summary>
public class UIState : MonoBehaviour {
	public enum ActionOnStart {
		Show,
		HideImmediate
	}

	public ActionOnStart OnStart = ActionOnStart.Show;

	public UnityEvent OnWillShow = new UnityEvent();
	public UnityEvent OnShown = new UnityEvent();
	public UnityEvent OnWillHide = new UnityEvent();
	public UnityEvent OnHidden = new UnityEvent();

	// Set once shown or hidden, so an early Show or Hide is not undone by OnStart.
	private bool _settled;

	public bool IsShown { get; private set; }

	public UIStateReference StateReference => new UIStateReference { State = this };

	private void Start() {
		if (_settled) {
			return;
		}

		if (OnStart == ActionOnStart.Show) {
			Show();
		} else {
			HideImmediate();
		}
	}

	/// <summary>
	/// Does nothing when already shown and active.
	/// </summary>
	public void Show() {
		_settled = true;
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		} else if (IsShown) {
			return;
		}

		OnWillShow.Invoke();
		IsShown = true;
		OnShown.Invoke();
	}

	/// <summary>
	/// Does nothing when not shown.
	/// </summary>
	public void Hide() {
		_settled = true;
		if (!IsShown) {
			return;
		}

		OnWillHide.Invoke();
		IsShown = false;
		OnHidden.Invoke();
	}

	/// <summary>
	/// Marks the state hidden without events.
	/// </summary>
	private void HideImmediate() {
		_settled = true;
		IsShown = false;
	}
}

[Serializable]
public class UIStateReference {
	public UIState State;
}
}
