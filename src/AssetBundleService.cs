using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads asset bundles from <see cref="AssetBundleHelpers.BundleData"/> once and keeps them,
/// because a bundle cannot be loaded a second time while it is loaded.
/// </summary>
public class AssetBundleService
{
    public const string SUPPORTED_TEXTURE_FORMAT = "png";
    public const string SUPPORTED_VIDEO_FORMAT = "mp4";
    public const string VIDEO_TOUR_ASSETS_BUNDLE = "videotour";

    private readonly Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();

    public AssetBundle LoadAssetBundle(string assetBundleName)
    {
        if (!loadedBundles.TryGetValue(assetBundleName, out AssetBundle bundle))
        {
            bundle = AssetBundle.LoadFromFile(Path.Combine(AssetBundleHelpers.BundleData.BundlePath, assetBundleName));
            loadedBundles.Add(assetBundleName, bundle);
        }

        return bundle;
    }

    public T LoadAsset<T>(string assetBundleName, string assetName) where T : Object
    {
        return LoadAssetBundle(assetBundleName).LoadAsset<T>(assetName);
    }
}
