/// <summary>
/// Screens of the menu; Invalid is the state before the first screen opens.
/// </summary>
public enum MenuStates
{
    Invalid,
    Load,
    Legal,
    Splash,
    Main,
    Foreword,
    Slideshow,
    Video,
    Art
}
