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
		
		public virtual void OnDestroy()
		{
			// Set on any instance's destroy, including scene unloads, not only application exit.
			applicationIsQuitting = true;
		}
		
		private static bool applicationIsQuitting = false;
	}
}
