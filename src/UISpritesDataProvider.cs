/*
 * Static lookup from each UISprite value to its Resources path, wrapped in UISpriteData, which
 * exposes only that path. Loaders such as UISpriteResourcesLoader pass the returned path straight
 * to Resources.Load.
 */
using System.Collections.Generic;

public class UISpriteData
{
    public string ResourcePath { get; private set; }

    public UISpriteData(string resourcePath, bool validateSize = false, int defaultWidth = 0, int defaultHeight = 0)
    {
        ResourcePath = resourcePath;
    }
}

public static class UISpritesDataProvider
{
    private static readonly Dictionary<UISprite, UISpriteData> spritesData = new Dictionary<UISprite, UISpriteData>()
    {
        {UISprite.CategorySelectedButton, new UISpriteData("UI/CategorySelectedButton")},
        {UISprite.ForewordScreenBackground, new UISpriteData("ForewordScreen/ForewordScreenBackground", validateSize: true, defaultWidth: 1920, defaultHeight: 982)},
        {UISprite.OpeningLogoImage, new UISpriteData("IntroScreens/OpeningLogoImage", validateSize: true, defaultWidth: 1920, defaultHeight: 1080)},
        {UISprite.LegalScreenOutline, new UISpriteData("IntroScreens/LegalScreenOutline", validateSize: true, defaultWidth: 256, defaultHeight: 256)},
        {UISprite.ButtonOutline, new UISpriteData("UI/ButtonOutline")},
        {UISprite.PopupBackground, new UISpriteData("UI/PopupBackground")}
    };

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for any UISprite value without an entry
    /// in the table above.
    /// </summary>
    public static string GetUISpriteResourcePath(UISprite uiSprite)
    {
        return spritesData[uiSprite].ResourcePath;
    }
}
