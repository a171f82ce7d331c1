/// <summary>
/// Platforms that can have their own gamepad button texts.
/// </summary>
public enum Platforms
{
    WindowsStandalone
}
