/// <summary>
/// Gives scripts the button strip's state stack and visibility without a scene reference.
/// </summary>
public class ButtonStripService
{
    private readonly ButtonStripManager buttonStripManager;

    /// <summary>
    /// Whether the strip shows; hiding keeps the pushed states.
    /// </summary>
    public bool IsVisible
    {
        get => buttonStripManager.IsVisible;
        set => buttonStripManager.IsVisible = value;
    }

    public ButtonStripService(ButtonStripManager buttonStripManager)
    {
        this.buttonStripManager = buttonStripManager;
    }

    /// <summary>
    /// Shows these hints until the matching <see cref="PopState"/>.
    /// </summary>
    public void PushState(ButtonStripLeftOptions leftButtons, ButtonStripRightOption rightButton)
    {
        buttonStripManager.Push(leftButtons, rightButton);
    }

    /// <summary>
    /// Restores the hints that were shown before the last <see cref="PushState"/>.
    /// </summary>
    public void PopState()
    {
        buttonStripManager.Pop();
    }
}
