/*
 * Maps each MediaViewer mode to its playback rules and to the list of bundled assets it should
 * show. Autoplay is fixed per mode, while category video looping is read from general config. Each
 * asset list comes from loading a named asset bundle and pairing the bundle name with each asset
 * name inside it. Video tour and slideshow lists are shuffled, and the slideshow merges every
 * category bundle, dropping video clips unless config allows them. Unknown modes log an error and
 * fall back to false or an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class MediaViewerModeInfo
{
    private static readonly List<MediaViewer.Mode> autoplayModes = new List<MediaViewer.Mode>
    {
        MediaViewer.Mode.SlideShow,
        MediaViewer.Mode.VideoTour
    };

    public static bool ShouldAutoPlay(MediaViewer.Mode viewerMode)
    {
        // Only SlideShow and VideoTour autoplay, so CategoryViewer and any other mode return
        // false.
        return autoplayModes.Contains(viewerMode);
    }

    public static bool ShouldLoopVideos(MediaViewer.Mode viewerMode)
    {
        switch (viewerMode)
        {
            default:
                Debug.LogError($"Trying to check if videos should loop for invalid MediaViewer.Mode {viewerMode}");
                return false;
            case MediaViewer.Mode.CategoryViewer:
                return ServiceLocator.Get<GeneralConfigService>().GetBool(GeneralConfigKeys.CATEGORY_VIDEOS_LOOP);
            case MediaViewer.Mode.VideoTour:
            case MediaViewer.Mode.SlideShow:
                return false;
        }
    }

    public static List<IBundledAsset> GetAssetListToLoad(MediaViewer.Mode viewerMode, int categoryIndex)
    {
        switch (viewerMode)
        {
            default:
                Debug.LogError("Trying to get asset list for invalid MediaViewer.Mode.");
                return new List<IBundledAsset>();
            case MediaViewer.Mode.CategoryViewer:
                return GetCategoryViewerAssetList(categoryIndex);
            case MediaViewer.Mode.VideoTour:
                return GetVideoTourAssetList();
            case MediaViewer.Mode.SlideShow:
                return GetSlideShowAssetList();
        }
    }

    private static List<IBundledAsset> GetCategoryViewerAssetList(int currentArtCategoryIndex)
    {
        var categoriesAssetService = ServiceLocator.Get<CategoriesAssetsProviderService>();
        // The index is passed straight to the provider and is not range-checked here.
        return GetAssetListFromAssetBundle(categoriesAssetService.GetAssetBundleNameByIndex(currentArtCategoryIndex));
    }

    private static List<IBundledAsset> GetVideoTourAssetList()
    {
        // Ordering by a new random key for each element shuffles the list, so the order can differ
        // on each call.
        return GetAssetListFromAssetBundle(AssetBundleService.VIDEO_TOUR_ASSETS_BUNDLE)
            .OrderBy(x => UnityEngine.Random.value)
            .ToList();
    }

    private static List<IBundledAsset> GetSlideShowAssetList()
    {
        var categoriesAssetService = ServiceLocator.Get<CategoriesAssetsProviderService>();

        // Search every asset bundle for assets...
        List<IBundledAsset> allAssets = new List<IBundledAsset>();
        // Bundles are merged in category index order, so categories with 3 and 2 assets give 5
        // entries before filtering, with no de-duplication.
        for (int i = 0; i < categoriesAssetService.CategoriesCount; i++)
        {
            string assetBundleName = categoriesAssetService.GetAssetBundleNameByIndex(i);
            allAssets.AddRange(GetAssetListFromAssetBundle(assetBundleName));
        }

        // shuffle and return the resulting list of assets
        if (!ServiceLocator.Get<GeneralConfigService>().GetBool(GeneralConfigKeys.SLIDESHOW_INCLUDE_VIDEOS))
        {
            // Only assets typed exactly as VideoClip are removed, and the filter runs before the
            // shuffle.
            allAssets = allAssets.Where(asset => asset.AssetType != typeof(UnityEngine.Video.VideoClip)).ToList();
        }
        return allAssets.OrderBy(x => UnityEngine.Random.value).ToList();
    }

    private static List<IBundledAsset> GetAssetListFromAssetBundle(string assetBundleName)
    {
        return ServiceLocator.Get<AssetBundleService>().LoadAssetBundle(assetBundleName).GetAllAssetNames()
            .Select(name => IBundledAsset.Create(assetBundleName, name)).ToList();
    }
}
