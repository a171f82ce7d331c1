using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Loads the font asset of each <see cref="FontType"/> from Resources once and keeps it.
/// </summary>
public class FontService
{
    private static readonly string FONTS_RESOURCE_FOLDER = "Fonts";

    private readonly Dictionary<FontType, TMP_FontAsset> fonts = new Dictionary<FontType, TMP_FontAsset>();

    public TMP_FontAsset GetFont(FontType fontType)
    {
        if (!fonts.TryGetValue(fontType, out TMP_FontAsset font))
        {
            font = Resources.Load<TMP_FontAsset>($"{FONTS_RESOURCE_FOLDER}/{fontType}");
            fonts.Add(fontType, font);
        }

        return font;
    }
}
