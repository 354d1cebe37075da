/*
 * Reports a file's size in bytes by returning its FileInfo length.
 */
using UnityEngine;
using System.IO;

namespace Lorrorio.Configuration
{
  public static class ConfigurationUtils
  {
    public static long DetermineFileSize( FileInfo aFileInfo )
    {
      return aFileInfo.Length;
    }
  }
}
