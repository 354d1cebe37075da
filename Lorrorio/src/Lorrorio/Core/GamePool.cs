namespace Lorrorio.Core {
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Recycles instances of prefabs. Freed instances are parked, inactive, under the pool, so freeing
/// detaches them from their parent.
/// </summary>
public class GamePool : IndestructibleSingletonBehaviour<GamePool> {
	public enum Categories {
		Puzzle
	}

	private readonly Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();
	private readonly Dictionary<GameObject, Stack<GameObject>> _free = new Dictionary<GameObject, Stack<GameObject>>();

	/// <summary>
	/// Returns an active instance of the prefab, a freed one when there is one. The category only
	/// tells what the instance is for; instances are shared per prefab.
	/// </summary>
	public GameObject Get(GameObject prefab, int category) {
		GameObject go = null;
		if (_free.TryGetValue(prefab, out Stack<GameObject> free)) {
			// Skips instances destroyed while parked.
			while (go == null && free.Count > 0) {
				go = free.Pop();
			}
		}

		if (go == null) {
			go = Instantiate(prefab);
			_prefabOf[go] = prefab;
		} else {
			go.transform.SetParent(null, false);
		}

		go.SetActive(true);
		return go;
	}

	public void Free(GameObject go) {
		if (go == null) {
			return;
		}

		go.SetActive(false);
		go.transform.SetParent(transform, false);

		if (_prefabOf.TryGetValue(go, out GameObject prefab)) {
			if (!_free.TryGetValue(prefab, out Stack<GameObject> free)) {
				_free[prefab] = free = new Stack<GameObject>();
			}
			if (!free.Contains(go)) {
				free.Push(go);
			}
		}
	}
}
}
