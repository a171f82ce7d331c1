/*
 * CSV record for one soundtrack file: column 0 holds the file name, column 1 holds the length
 * text.
 */
using System;
using CsvHelper.Configuration.Attributes;
using UnityEngine;

[Serializable]
public class AudioTrack
{
    [Index(0)]
    public string Filename { get; set; }
    
    [Index(1)]
    public string Length { get; set; }
    
    public static readonly string FILENAME_PREFIX = " - ";

    [Ignore]
    public string Title
    {
        get
        {
            // Example: "01 - Theme.mp3" gives "Theme", and "Theme.mp3" with no " - " also gives
            // "Theme".
            var prefixIndex = Filename.IndexOf(FILENAME_PREFIX);
            return prefixIndex >= 0 ? 
                System.IO.Path.GetFileNameWithoutExtension(Filename.Substring(prefixIndex + FILENAME_PREFIX.Length)) :
                System.IO.Path.GetFileNameWithoutExtension(Filename);
        }
    }
}
