using UnityEngine.Localization;

/// <summary>
/// Localized labels of the fixed main menu entries; each entry key also names the entry's
/// background in the background images bundle.
/// </summary>
public class LocalizationInfoService
{
    private static readonly string LOCALIZED_TEXT_TABLE = "Localized Text";

    public LocalizedString ForewordLocalized { get; } = new LocalizedString(LOCALIZED_TEXT_TABLE, "Foreword");
    public LocalizedString SlideshowLocalized { get; } = new LocalizedString(LOCALIZED_TEXT_TABLE, "Slideshow");
    public LocalizedString VideoTourLocalized { get; } = new LocalizedString(LOCALIZED_TEXT_TABLE, "VideoTour");
}
