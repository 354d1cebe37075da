namespace Lorrorio.GMF.Flow {
using UnityEngine;

/// <summary>
/// Pages through its child GameObjects; only the current one is active. Indices wrap round.
/// </summary>
public class TabView : MonoBehaviour {
	private int _current;

	public void GoToTabImmediate(int index) {
		int count = transform.childCount;
		if (count == 0) {
			return;
		}

		_current = (index % count + count) % count;
		for (int i = 0; i < count; i++) {
			transform.GetChild(i).gameObject.SetActive(i == _current);
		}
	}

	public void NextTab() {
		GoToTabImmediate(_current + 1);
	}
}
}
