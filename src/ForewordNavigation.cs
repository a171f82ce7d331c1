using UnityEngine;


/// <summary>
/// Manages the opening and closing of the foreword screen.
/// </summary>
public class ForewordNavigation : MenuNavigation
{

    /// <summary>
    /// Opens the foreword screen and changes the state of the button strip.
    /// </summary>
    public override void Open()
    {
        gameObject.SetActive(true);

        // Every Open pushes a state, so it must be paired with exactly one Close to keep the strip
        // stack balanced.
        ServiceLocator.Get<ButtonStripService>().PushState(
            ButtonStripLeftOptions.ChangeTrackButtons | ButtonStripLeftOptions.TrackList | ButtonStripLeftOptions.TogglePauseMusic,
            ButtonStripRightOption.Back
        );

    }

    /// <summary>
    /// Closes the foreword screen and changes the state of the button strip.
    /// </summary>
    public override void Close()
    {
        ServiceLocator.Get<ButtonStripService>().PopState();
        gameObject.SetActive(false);
    }
}
