/// <summary>
/// Abstract class implementing navigation functionality for menus.
/// </summary>
public abstract class MenuNavigation : BaseNavigator
{
    /// <summary>
    /// Invoked when an "cancel" action is called.
    /// </summary>
    private void OnCancel()
    {
        // Cancel from any menu returns to the main menu.
        NavigationController.SelectMainMenu();
    }


    /// <summary>
    /// Invoked when an action is called to display the track list.
    /// </summary>
    private void OnDisplayTrackList()
    {
        NavigationController.DisplayTrackList();
    }
}
