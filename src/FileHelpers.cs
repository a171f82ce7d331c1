/*
 * File and resource helpers: they write text after creating the parent folders, map a Resources
 * path to a file under Application.dataPath, trim an extension's dot, and read JSON text assets
 * into objects.
 */
using Newtonsoft.Json;
using System.IO;
using UnityEngine;

public static class FileHelpers
{
    public static void WriteToFile(string filePath, string contents)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
        File.WriteAllText(filePath, contents);
    }

    public static string GetFilePathFromResourcesPath(string resourcePath, string extension)
    {
        return Path.Combine(Application.dataPath, "Resources", $"{resourcePath}.{extension}");
    }

    public static string GetFileExtensionWithoutFullStop(string filePath)
    {
        var fileExtension = Path.GetExtension(filePath);
        // Path.GetExtension includes the dot, so ".json" becomes "json".
        return fileExtension.Substring(1, fileExtension.Length-1);
    }

    public static T ReadObjectFromResourceJson<T>(string resourcePath)
    {
        // resourcePath is relative to a Resources folder and has no extension, as Resources.Load
        // expects.
        return JsonConvert.DeserializeObject<T>(Resources.Load<TextAsset>(resourcePath).text);
    }
}
