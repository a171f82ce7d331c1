/*
 * Builds the asset bundle folder path under the streaming assets directory. BundleData creates a
 * new instance on each access, always with the "Win" folder.
 */
using System.IO;
using UnityEngine;

public static class AssetBundleHelpers
{
    public static AssetBundleData BundleData => new AssetBundleData("Win");

    public class AssetBundleData
    {
        public string BundlePath => Path.Combine(Application.streamingAssetsPath, "AssetBundles", this.folderName);

        string folderName;

        public AssetBundleData(string folderName)
        {
            this.folderName = folderName;
        }
    }
}
