namespace Lorrorio.GMF.Flow {
using System.Collections;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Hides the Hide states, then a frame later shows the Show states. OnWillStart comes at once and
/// OnCompleted at the end; input is blocked in between when BlocksInput is set.
/// </summary>
public class UIStateTransition : MonoBehaviour, IBlockerRequestor {
	public UIStateReference[] Hide = new UIStateReference[0];
	public UIStateReference[] Show = new UIStateReference[0];

	/// <summary>
	/// When set, a Button on this GameObject triggers the transition.
	/// </summary>
	public bool TriggerOnClick = true;
	public bool BlocksInput = true;

	public UnityEvent OnWillStart = new UnityEvent();
	public UnityEvent OnCompleted = new UnityEvent();

	private int _blocking;

	private void Awake() {
		Button button = GetComponent<Button>();
		if (button != null) {
			button.onClick.AddListener(() => {
				if (TriggerOnClick) {
					TriggerTransition();
				}
			});
		}
	}

	public void TriggerTransition() {
		StartCoroutine(TransitionCR(Hide, Show, BlocksInput));
	}

	private IEnumerator TransitionCR(UIStateReference[] hide, UIStateReference[] show, bool blocks) {
		if (blocks && _blocking++ == 0) {
			UIManager.RequestBlocker(this);
		}

		OnWillStart.Invoke();

		foreach (UIStateReference state in hide) {
			if (state != null && state.State != null) {
				state.State.Hide();
			}
		}

		yield return null;

		foreach (UIStateReference state in show) {
			if (state != null && state.State != null) {
				state.State.Show();
			}
		}

		if (blocks && --_blocking == 0) {
			UIManager.ReleaseBlocker(this);
		}

		OnCompleted.Invoke();
	}
}
}
