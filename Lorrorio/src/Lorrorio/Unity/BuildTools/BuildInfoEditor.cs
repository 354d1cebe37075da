/*
 * Declares the BuildInfoEditor class, which has no fields, properties or methods.
 */
using UnityEngine;


namespace Lorrorio.Unity.BuildTools
{
  public class BuildInfoEditor
  {
  }
}
