/// <summary>
/// What navigators may ask of the menu controller: changing the screen and showing popups.
/// </summary>
public interface IMenuNavigationController
{
    int CurrentArtCategoryIndex { get; }

    void SelectMainMenu();
    void SelectLegalScreen();
    void SelectSplashScreen();
    void SelectForewordMenu();
    void SelectSlideshowMenu();
    void SelectVideosMenu();
    void SelectArtMenu(int categoryIndex);

    void DisplayTrackList();
    void DisplayExportConfirmDialog();
    void DisplayQuitConfirmDialog();

    bool IsTrackListActive();
    bool CanDisplayTrackList();
}
