namespace Lorrorio.GMF.Flow {
using Lorrorio.Core;
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a key's string on the Text beside it, and shows it again when the language changes.
/// </summary>
[RequireComponent(typeof(Text))]
public class FlowLocalizedText : MonoBehaviour {
	private string _key;
	private object[] _args;
	private bool _listening;

	public void SetTextKey(string key, params object[] args) {
		_key = key;
		_args = args;
		if (!_listening) {
			Localization.OnCultureChanged += Render;
			_listening = true;
		}
		Render();
	}

	private void Render() {
		if (this == null) {
			Localization.OnCultureChanged -= Render;
			return;
		}
		GetComponent<Text>().text = _key.Localize(_args);
	}

	private void OnDestroy() {
		Localization.OnCultureChanged -= Render;
	}
}
}
