/*
 * Adds no members of its own to SingletonUnity<T>; IndestructibleSingletonBehaviour<T> builds on
 * it.
 */
using UnityEngine;

namespace DRAVETIA.Core
{
	public class SingletonBehaviour<T> : SingletonUnity<T> where T : MonoBehaviour
	{
	}
}
