using UnityEngine;

namespace DRAVETIA
{
	public class SingletonUnity<T> : MonoBehaviour where T : MonoBehaviour
	{
		/// <summary>
		/// One lock shared by all uses of this generic type.
		/// </summary>
		private static object _lock = new object();
		
		private static T _instance;
		
		/// <summary>
		/// The scene's instance, else a new GameObject holding one; null once applicationIsQuitting is set.
		/// </summary>
		public static T Instance
		{
			get
			{
				if (applicationIsQuitting)
					return null;
				lock (_lock)
				{
					if (_instance == null)
						_instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
					return _instance;
				}
			}
		}
		
		public virtual void OnDestroy()
		{
			// Set on any instance's destroy, including scene unloads, not only application exit.
			applicationIsQuitting = true;
		}
		
		private static bool applicationIsQuitting = false;
	}
}
