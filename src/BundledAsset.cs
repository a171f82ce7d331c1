/*
 * Wraps one named asset inside an asset bundle so it can be loaded either at once or as a
 * coroutine, holding the loaded object until it is unloaded. The static factory picks the generic
 * type from the asset name's extension: the supported texture format gives a Sprite wrapper, the
 * supported video format a VideoClip wrapper, and any other extension gives null. Both load paths
 * fetch AssetBundleService from ServiceLocator, and Unload only drops the wrapper's own
 * references.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Loads assets from an asset bundle.
/// Assets are currently expected to either be a <see cref="Sprite"/> or a <see cref="VideoClip"/>.
/// </summary>
public interface IBundledAsset
{
    Type AssetType { get; }
    UnityEngine.Object LoadedAsset { get; }

    void LoadAsset();
    IEnumerator LoadAssetAsync(int assetListIndex, Action<int> callback = null);
    void Unload();

    /// <summary>
    /// Extension matching ignores case, and callers must handle the null returned for an
    /// unsupported extension.
    /// </summary>
    public static IBundledAsset Create(string assetBundleName, string assetName)
    {
        var format = FileHelpers.GetFileExtensionWithoutFullStop(assetName);
        IBundledAsset asset = null;

        if (AssetBundleService.SUPPORTED_TEXTURE_FORMAT.Equals(format, StringComparison.OrdinalIgnoreCase))
        {
            asset = new BundledAsset<Sprite>(assetBundleName, assetName);
        }
        else if (AssetBundleService.SUPPORTED_VIDEO_FORMAT.Equals(format, StringComparison.OrdinalIgnoreCase))
        {
            asset = new BundledAsset<VideoClip>(assetBundleName, assetName);
        }

        return asset;
    }
}



public class BundledAsset<T> : IBundledAsset where T : UnityEngine.Object
{
    public Type AssetType => typeof(T);
    public UnityEngine.Object LoadedAsset => loadedAsset;

    private readonly string bundleName;
    private readonly string assetName;
    private AssetBundleRequest loadRequest;
    private T loadedAsset;

    public BundledAsset(string assetBundleName, string assetName)
    {
        this.bundleName = assetBundleName;
        this.assetName = assetName;
    }

    public void LoadAsset()
    {
        AssetBundleService service = ServiceLocator.Get<AssetBundleService>();
        loadedAsset = service.LoadAsset<T>(bundleName, assetName);
    }

    /// <summary>
    /// Unlike LoadAsset, this loads the bundle through the service and then asks the bundle itself
    /// for the asset of type T, yielding until the request completes.
    /// </summary>
    public IEnumerator LoadAssetAsync(int assetListIndex, Action<int> callback = null)
    {
        AssetBundleService service = ServiceLocator.Get<AssetBundleService>();
        AssetBundle loadedBundle = service.LoadAssetBundle(bundleName);
        loadRequest = loadedBundle.LoadAssetAsync<T>(assetName);

        yield return loadRequest;

        // Unload sets loadRequest to null, so if it runs while this coroutine is waiting, the
        // result is dropped here and the callback never fires.
        if (loadRequest == null)
        {
            yield break;
        }

        // The cast gives null when the bundle's asset is not a T, yet the callback still reports
        // the index as loaded.
        loadedAsset = loadRequest.asset as T;
        loadRequest = null;
        callback?.Invoke(assetListIndex);
    }

    public void Unload()
    {
        loadRequest = null;
        loadedAsset = null;
    }
}
