/// <summary>
/// UI sprites loaded from Resources; <see cref="UISpritesDataProvider"/> gives each one's path.
/// </summary>
public enum UISprite
{
    CategorySelectedButton,
    ForewordScreenBackground,
    OpeningLogoImage,
    LegalScreenOutline,
    ButtonOutline,
    PopupBackground
}
