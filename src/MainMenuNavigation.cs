/*
 * Main menu screen. Open activates it, restores the button that was selected when it last closed
 * (or else the top button), and pushes a button-strip state. Close saves the current selection and
 * pops that state, so every Open must be paired with a Close. Start makes every text-color button
 * child interactable and selects the top button, which SetTopButton must supply first. The
 * On-prefixed handlers open the quit confirmation or the track list through the navigation
 * controller, or reselect the top button when navigation leaves nothing selected.
 */
using BinaryCharm.UI.TextColorButtons;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainMenuNavigation : BaseNavigator
{
    [SerializeField]
    private GameObject quitDialog;

    [Header("Navigation Hooks")]
    [SerializeField]
    private Image mainMenuBackground;

    private GameObject topButton;
    private GameObject savedButton;

    public void SetTopButton(GameObject topButton)
    {
        this.topButton = topButton;
    }

    /// <summary>
    /// The sprite is only reassigned when it differs from the current one.
    /// </summary>
    public void SetNewBackground(Sprite backgroundSprite)
    {
        if (backgroundSprite != mainMenuBackground.sprite)
        {
            mainMenuBackground.sprite = backgroundSprite;
        }
    }

    public override void Open()
    {
        gameObject.SetActive(true);
        if (savedButton != null)
        {
            EventSystem.current.SetSelectedGameObject(savedButton);
        }
        else
        {
            SelectTopButton();
        }
        ServiceLocator.Get<ButtonStripService>().PushState(ButtonStripLeftOptions.ChangeTrackButtons | ButtonStripLeftOptions.TrackList | ButtonStripLeftOptions.TogglePauseMusic,
            ButtonStripRightOption.Quit);
    }

    public override void Close()
    {
        // The selection is read before the object is deactivated, and Open restores it next time.
        savedButton = EventSystem.current.currentSelectedGameObject;
        ServiceLocator.Get<ButtonStripService>().PopState();
        gameObject.SetActive(false);
    }

    private void Start()
    {
        EnableAllButtons();
        SelectTopButton();
    }

    private void EnableAllButtons()
    {
        gameObject.GetComponentsInChildren<TMP_TextColorButton>().ToList().ForEach(b => b.interactable = true);
    }

    private void SelectTopButton()
    {
        EventSystem.current.SetSelectedGameObject(topButton);
    }

    private void OnCancel()
    {
        NavigationController.DisplayQuitConfirmDialog();
    }

    private void OnDisplayTrackList()
    {
        NavigationController.DisplayTrackList();
    }

    /// <summary>
    /// If the selection was lost, for example by clicking empty space, navigation input selects the
    /// top button again.
    /// </summary>
    private void OnNavigate()
    {
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            SelectTopButton();
        }
    }
}
