/*
 * Declares two classes, BuildInfoPlatform and BuildInfoBase, with no members.
 */
namespace Lorrorio.Unity.BuildTools
{
  public class BuildInfoPlatform
  {
  }


  public class BuildInfoBase
  {
  }

}
