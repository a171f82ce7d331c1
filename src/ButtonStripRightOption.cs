/// <summary>
/// The one hint on the right of the button strip.
/// </summary>
public enum ButtonStripRightOption
{
    Accept,
    Back,
    Quit
}
