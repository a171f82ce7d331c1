using UnityEngine;

/// <summary>
/// Manages the quit confirmation dialog
/// </summary>
public class QuitConfirmDialog : DialogNavigation
{
    /// <summary>
    /// Handles the quit application functionality.
    /// </summary>
    private readonly IExitHandler exitHandler;

    /// <summary>
    /// Quits the application.
    /// </summary>
    public void Quit()
    {
       exitHandler.OnQuitApp();
    }

    /// <summary>
    /// Opens the dialog and hides the button strip.
    /// </summary>
    public override void Open()
    {
        // When the handler refuses, nothing changes on screen.
        if (!exitHandler.CanShowQuitDialog)
        {
            return;
        }

        this.gameObject.SetActive(true);
        base.Open();
        ServiceLocator.Get<ButtonStripService>().IsVisible = false;
    }

    /// <summary>
    /// Closes the dialog and shows the button strip.
    /// </summary>
    public override void Close()
    {
        base.Close();
        this.gameObject.SetActive(false);
        ServiceLocator.Get<ButtonStripService>().IsVisible = true;
    }

    /// <summary>
    /// Initializes the Class.
    /// </summary>
    private QuitConfirmDialog()
    {
        // Set in the constructor because the field is readonly.
        exitHandler = new PCExitHandler();
    }

    /// <summary>
    /// Invoked when users select the confirm button.
    /// </summary>
    private void OnConfirm()
    {
        Quit();
    }
}
