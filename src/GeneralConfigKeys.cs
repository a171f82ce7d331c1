/// <summary>
/// Keys of the generated general config file, Resources/Generated/GeneralConfig.
/// </summary>
public static class GeneralConfigKeys
{
    /// <summary>
    /// Each value is its own name, so the generated config must spell its keys exactly this way.
    /// GetBool, GetFloat and GetString in GeneralConfigService index the dictionary directly and
    /// throw KeyNotFoundException for a missing key, while GetColor falls back to a default colour.
    /// MenuScene hands this key to ObjectActiveOnFlag on the pause-music hint.
    /// </summary>
    public const string HAS_PAUSE_MUSIC_BUTTON = "HAS_PAUSE_MUSIC_BUTTON";
    public const string SOUNDTRACK_EXPORT_FOLDER = "SOUNDTRACK_EXPORT_FOLDER";
    public const string ONE_BACKGROUND_PER_CATEGORY = "ONE_BACKGROUND_PER_CATEGORY";
    public const string HAS_FOREWORD = "HAS_FOREWORD";
    public const string HAS_SLIDESHOW = "HAS_SLIDESHOW";
    public const string HAS_VIDEO_TOUR = "HAS_VIDEO_TOUR";
    public const string INTRO_SCREENS_BACKGROUND_COLOR = "INTRO_SCREENS_BACKGROUND_COLOR";
    public const string CATEGORY_VIDEOS_LOOP = "CATEGORY_VIDEOS_LOOP";
    public const string SLIDESHOW_INCLUDE_VIDEOS = "SLIDESHOW_INCLUDE_VIDEOS";
    public const string AUTOPLAY_IMAGE_DELAY_IN_SECONDS = "AUTOPLAY_IMAGE_DELAY_IN_SECONDS";
    public const string SPLASH_SCREEN_USE_VIDEO = "SPLASH_SCREEN_USE_VIDEO";
    public const string FOREWORD_SCROLLBAR_VISIBLE = "FOREWORD_SCROLLBAR_VISIBLE";
}
