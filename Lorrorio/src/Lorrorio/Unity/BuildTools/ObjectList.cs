using UnityEngine;

namespace Lorrorio.Unity.BuildTools
{
  /// <summary>
  /// When building a bundle we need to select the objects to bundle based on some list.
  /// However some of these objects don't live on the project (either because they are a package,
  /// or because the object is part of the Unity SDK). This behaviour is created so the list
  /// can also live on the whole build hierarchy at build time. 
  /// Inject this component on any part of the build hierarchy and it will be included on the list
  /// </summary>
  public class ObjectList : MonoBehaviour
  {
    /// <summary>
    /// Serialized public array filled in the Inspector. It may be empty, and entries can be null
    /// when an assigned object no longer exists.
    /// </summary>
    public Object[] objects;
  }
}
