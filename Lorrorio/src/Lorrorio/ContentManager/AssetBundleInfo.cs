/*
 * Holds the mutable load record for one asset bundle, keyed by an identifier fixed when the record
 * is constructed.
 */
using System;
using UnityEngine;

namespace Lorrorio.ContentManager
{
  public class AssetBundleInfo
  {

    public AssetBundleInfo( string id)
    {
      Id = id;
    }
    /// <summary>
    /// The private setter means only the constructor assigns Id, so it cannot change afterwards.
    /// </summary>
    public string Id { get; private set; }
    public AssetBundle AssetBundle { get; set; }
    public BundleLoadState BundleLoadState { get; set; }
    public float Progress { get; set; }
    public string Error { get; set; }
    public long CurrentSizeInBytes { get; set; }
    public long MaxSizeInBytes { get; set; }
    public uint RefCount { get; set; }
    internal bool UnloadAllLoadedObjects { get; set; }

  }
}
