using System;

/// <summary>
/// Hints on the left of the button strip; several can show at once.
/// </summary>
[Flags]
public enum ButtonStripLeftOptions
{
    LegalButtons = 1,
    ChangeTrackButtons = 2,
    TrackList = 4,
    TogglePauseMusic = 8,
    ChangeSlide = 16,
    Export = 32
}
