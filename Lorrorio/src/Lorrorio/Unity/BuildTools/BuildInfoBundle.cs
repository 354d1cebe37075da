/*
 * Declares the BuildInfoBundle class, which has no fields, properties or methods.
 */
namespace Lorrorio.Unity.BuildTools
{
  public class BuildInfoBundle
  {
  }

}
