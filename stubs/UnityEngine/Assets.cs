// Stand-in for Unity's asset loading (Resources, AssetBundle, TextAsset, Sprite) and PlayerPrefs:
// only the members that src/ and player/ call. Assets are read from files under the Assets
// folder; sizes and lengths come from the files through MetadataExtractor and NLayer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using MetadataExtractor;
using MetadataExtractor.Formats.Png;
using MetadataExtractor.Formats.QuickTime;
using TMPro;
using UnityEngine.Video;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The image's size at 100 pixels per unit.
        /// </summary>
        public Bounds bounds { get; internal set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return AssetFiles.Load(FindFile(path), typeof(T)) as T;
        }

        /// <summary>
        /// Loads on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest(FindFile(path), typeof(Object));
        }

        /// <summary>
        /// Assets/Resources/path with any extension, or null.
        /// </summary>
        private static string FindFile(string path)
        {
            string folder = Path.GetDirectoryName(Path.Combine(Application.dataPath, "Resources", path));
            return System.IO.Directory.Exists(folder)
                ? System.IO.Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        private readonly string file;
        private readonly Type type;

        public Object asset { get; private set; }

        internal ResourceRequest(string file, Type type)
        {
            this.file = file;
            this.type = type;
        }

        internal override void Finish()
        {
            asset = AssetFiles.Load(file, type);
        }
    }

    /// <summary>
    /// A bundle here is a folder of asset files.
    /// </summary>
    public class AssetBundle : Object
    {
        private static readonly HashSet<string> loadedPaths = new HashSet<string>();
        private string folder;

        /// <summary>
        /// Null, with an error, when the folder is missing or the bundle is loaded already.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string fullPath = Path.GetFullPath(path);
            if (!System.IO.Directory.Exists(fullPath) || !loadedPaths.Add(fullPath))
            {
                Debug.LogError($"Unable to open archive file: {path}, or it is already loaded");
                return null;
            }

            return new AssetBundle { folder = fullPath, name = Path.GetFileName(fullPath) };
        }

        internal static void UnloadAll()
        {
            loadedPaths.Clear();
        }

        /// <summary>
        /// Lower-case file names, in name order.
        /// </summary>
        public string[] GetAllAssetNames()
        {
            return System.IO.Directory.GetFiles(folder).Select(f => Path.GetFileName(f).ToLowerInvariant()).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// By file name or by the name without extension, case ignored.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            return AssetFiles.Load(FindFile(name), typeof(T)) as T;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return new AssetBundleRequest(FindFile(name), typeof(T));
        }

        private string FindFile(string name)
        {
            return System.IO.Directory.GetFiles(folder).FirstOrDefault(f =>
                string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class AssetBundleRequest : ResourceRequest
    {
        internal AssetBundleRequest(string file, Type type) : base(file, type)
        {
        }
    }

    /// <summary>
    /// Values kept in a JSON file that the host names, so they last from one run to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string file;
        private static Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Open(string path)
        {
            file = path;
            values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => values[key] = value;

        public static void Save()
        {
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }
    }

    /// <summary>
    /// Makes an asset of a file: text files give TextAssets, PNG Sprites, MP4 VideoClips, MP3
    /// AudioClips, and any file a font asset; null when the file is missing or of another type.
    /// </summary>
    internal static class AssetFiles
    {
        internal static Object Load(string file, Type type)
        {
            if (file == null)
            {
                return null;
            }

            Object asset;
            if (type == typeof(TMP_FontAsset))
            {
                asset = new TMP_FontAsset();
            }
            else
            {
                switch (Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".png":
                        var png = ImageMetadataReader.ReadMetadata(file).OfType<PngDirectory>().First();
                        var size = new Vector3(png.GetInt32(PngDirectory.TagImageWidth) / 100f, png.GetInt32(PngDirectory.TagImageHeight) / 100f, 0);
                        asset = new Sprite { bounds = new Bounds(Vector3.zero, size) };
                        break;
                    case ".mp4":
                        var header = ImageMetadataReader.ReadMetadata(file).OfType<QuickTimeMovieHeaderDirectory>().First();
                        asset = new VideoClip { length = ((TimeSpan)header.GetObject(QuickTimeMovieHeaderDirectory.TagDuration)).TotalSeconds };
                        break;
                    case ".mp3":
                        using (var mp3 = new NLayer.MpegFile(file))
                        {
                            asset = new AudioClip { length = (float)mp3.Duration.TotalSeconds };
                        }
                        break;
                    default:
                        asset = new TextAsset { text = File.ReadAllText(file) };
                        break;
                }
            }

            asset.name = Path.GetFileNameWithoutExtension(file);
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }
}
