/// <summary>
/// Font families; each names a font asset in Resources/Fonts.
/// </summary>
public enum FontType
{
    Latin,
    Japanese,
    Chinese,
    Arabic
}
