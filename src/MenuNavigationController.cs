/*
 * Central menu state machine. Each serialized wrapper pairs a MenuStates value with a navigator.
 * RefreshState closes every active navigator, sets the media viewer mode for Art, Video and
 * Slideshow, and then opens the first navigator registered for the new state. The track list,
 * export and quit popups open on top without changing state. Awake initializes every navigator
 * with this controller, closes them all, and enters Load.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Serializable, so the state-to-navigator pairs can be set in the inspector.
/// </summary>
[System.Serializable]
public class BaseNavigatorWrapper
{
    [SerializeField]
    private MenuStates menuState;
    public MenuStates MenuState => menuState;
    [SerializeField]
    private BaseNavigator navigator;
    public BaseNavigator Navigator => navigator;
}

public class MenuNavigationController : MonoBehaviour, IMenuNavigationController
{
    private MenuStates currentState = MenuStates.Invalid;
    /// <summary>
    /// MediaViewer reads this during Open to choose which art category to load.
    /// </summary>
    public int CurrentArtCategoryIndex { get; private set; }

    [SerializeField]
    private MediaViewer mediaViewer;

    [Header("Menu Navigation")]
    [SerializeField]
    private List<BaseNavigatorWrapper> navigators;

    [Header("Popups")]
    [SerializeField]
    private TrackListNavigation trackListMenu;
    [SerializeField]
    private ExportConfirmDialog exportConfirmDialog;
    [SerializeField]
    private QuitConfirmDialog quitConfirmDialog;

    public void SelectMainMenu()
    {
        RefreshState(MenuStates.Main);
    }

    public void SelectLegalScreen()
    {
        RefreshState(MenuStates.Legal);
    }

    public void SelectSplashScreen()
    {
        RefreshState(MenuStates.Splash);
    }


    public void SelectForewordMenu()
    {
        RefreshState(MenuStates.Foreword);
    }

    public void SelectSlideshowMenu()
    {
        RefreshState(MenuStates.Slideshow);
    }

    public void SelectVideosMenu()
    {
        RefreshState(MenuStates.Video);
    }

    public void SelectArtMenu(int categoryIndex)
    {
        RefreshState(MenuStates.Art, categoryIndex);
    }

    public void DisplayTrackList()
    {
        trackListMenu.Open();
    }

    public void DisplayExportConfirmDialog()
    {
        exportConfirmDialog.Open();
    }

    public void DisplayQuitConfirmDialog()
    {
        quitConfirmDialog.Open();
    }

    public bool IsTrackListActive()
    {
        return trackListMenu.IsActive;
    }

    /// <summary>
    /// The track list is blocked during the splash, loading and legal screens.
    /// </summary>
    public bool CanDisplayTrackList()
    {
        return currentState != MenuStates.Splash &&
               currentState != MenuStates.Load &&
               currentState != MenuStates.Legal;
    }

    void Awake()
    {
        // Navigators get this controller before any Close or Open runs on them below.
        if (navigators?.Count > 0)
        {
            foreach (var nav in navigators.Select(n => n.Navigator))
            {
                nav.Initialize(this);
            }
        }

        DisableAllMenus();
        ShowLoadingScreen();
    }

    private void ShowLoadingScreen()
    {
        RefreshState(MenuStates.Load);
    }

    private void RefreshState(MenuStates newState, int newArtCategory = 0)
    {
        // Re-entering the current state does nothing, except Art with a new category: Art 0 to Art
        // 2 reopens, while Art 2 to Art 2 is ignored.
        if (newState == currentState)
        {
            //allow art to change categories
            if (newState != MenuStates.Art || (newState == MenuStates.Art && CurrentArtCategoryIndex == newArtCategory))
            {
                return;
            }
        }

        currentState = newState;
        // States other than Art always reset the category to 0.
        CurrentArtCategoryIndex = newArtCategory;
        DisableAllMenus();

        // The mode must be set before OpenNavigatorByMenuState, because MediaViewer.Open reads it
        // to pick the asset list.
        switch (currentState)
        {
            case MenuStates.Art:
                mediaViewer.SetMode(MediaViewer.Mode.CategoryViewer);
                break;
            case MenuStates.Video:
                mediaViewer.SetMode(MediaViewer.Mode.VideoTour);
                break;
            case MenuStates.Slideshow:
                mediaViewer.SetMode(MediaViewer.Mode.SlideShow);
                break;
        }
        
        OpenNavigatorByMenuState(currentState);
    }

    private void OpenNavigatorByMenuState(MenuStates menuState)
    {
        if (menuState == MenuStates.Invalid)
            return;
        
        // Only the first wrapper matching the state is opened; if none matches, no menu is shown.
        foreach (var navWrapper in navigators)
        {
            if (navWrapper.MenuState == menuState)
            {
                navWrapper.Navigator.Open();
                return;
            }
        }
    }

    private void DisableAllMenus()
    {
        foreach (var substate in navigators.Select(n => n.Navigator))
        {
            // Only active navigators are closed, which keeps each Close's PopState paired with a
            // PushState from an earlier Open.
            if (substate.isActiveAndEnabled)
            {
                substate.Close();
            }
        }
    }
}
