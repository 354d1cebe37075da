namespace Lorrorio.Core {
using UnityEngine;

/// <summary>
/// One instance per type: the first to awake is kept and a later copy removes itself. Subclasses
/// set themselves up in OnSingletonAwake and tear down in OnSingletonDestroy, not in Awake/OnDestroy.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T> {
	private static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<T>();
			}
			return _instance;
		}
	}

	public static bool Exists => Instance != null;

	private void Awake() {
		if (_instance != null && _instance != this) {
			Destroy(this);
			return;
		}

		_instance = (T)this;
		OnAwakeKept();
		OnSingletonAwake();
	}

	private void OnDestroy() {
		if (_instance == this) {
			OnSingletonDestroy();
			_instance = null;
		}
	}

	private protected virtual void OnAwakeKept() {
	}

	protected virtual void OnSingletonAwake() {
	}

	protected virtual void OnSingletonDestroy() {
	}
}

/// <summary>
/// A singleton that survives scene loads; the copy a reloaded scene brings removes itself.
/// </summary>
public class IndestructibleSingletonBehaviour<T> : SingletonBehaviour<T> where T : SingletonBehaviour<T> {
	private protected override void OnAwakeKept() {
		DontDestroyOnLoad(transform.root.gameObject);
	}
}
}
