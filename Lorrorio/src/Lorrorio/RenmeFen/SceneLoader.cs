/*
 * Loads, unloads and reloads scenes with Unity's async scene API, one operation at a time. The
 * _working flag makes each coroutine wait until the running one has finished. Each callback runs
 * after its operation completes.
 */
namespace Lorrorio.RenmeFen {
using System;
using System.Collections;
using Lorrorio.Core;
using UnityEngine.SceneManagement;

public class SceneLoader : IndestructibleSingletonBehaviour<SceneLoader> {
	/// <summary>
	/// True while a load or unload is running. Other requests wait on it each frame.
	/// </summary>
	private bool _working;

	public void Load(string scene, bool add, Action onLoad) {
		StartCoroutine(LoadCR(scene, add, onLoad));
	}

	public void Unload(string scene, Action onUnload) {
		StartCoroutine(UnloadCR(scene, onUnload));
	}

	/// <summary>
	/// Reloads the active scene by name in single mode, which replaces the scenes that are loaded.
	/// </summary>
	public void Reload(Action onLoad) {
		Load(SceneManager.GetActiveScene().name, false, onLoad);
	}

	private IEnumerator LoadCR(string scene, bool add, Action onLoad) {
		while (_working) {
			yield return null;
		}

		_working = true;

		// Additive keeps the scenes already loaded, and Single replaces them.
		yield return SceneManager.LoadSceneAsync(scene, add ? LoadSceneMode.Additive : LoadSceneMode.Single);

		// Runs while _working is still true, so a load started from this callback waits until this
		// one has finished.
		if (onLoad != null) {
			onLoad();
		}

		_working = false;
	}

	private IEnumerator UnloadCR(string scene, Action onUnload) {
		while (_working) {
			yield return null;
		}

		_working = true;

		yield return SceneManager.UnloadSceneAsync(scene);

		if (onUnload != null) {
			onUnload();
		}

		_working = false;
	}
}
}
