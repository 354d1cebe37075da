using System.Collections;
using UnityEngine;

/// <summary>
/// A pooled effect that gives itself back to the pool once its lifetime has passed.
/// </summary>
public class AutoVFX : MonoBehaviour
{
	[SerializeField] private float _lifetime = 1f;

	private void OnEnable()
	{
		StartCoroutine(FreeCR());
	}

	private IEnumerator FreeCR()
	{
		yield return new WaitForSeconds(_lifetime);

		GamePool.Instance.Free(gameObject);
	}
}
