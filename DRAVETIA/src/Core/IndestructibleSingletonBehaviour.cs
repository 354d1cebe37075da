using UnityEngine;

namespace DRAVETIA.Core
{
	/// <summary>
	/// A singleton that survives scene loads.
	/// </summary>
	public class IndestructibleSingletonBehaviour<T> : SingletonBehaviour<T> where T : MonoBehaviour
	{
		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
