using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using BinaryCharm.UI.TextColorButtons;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;

/// <summary>
/// Menu entry that swaps the menu background when it gets selection, whether by pointer or by
/// navigation.
/// </summary>
public class MainMenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    #region Serialized variables

    /// <summary>
    /// The button used to display the tag.
    /// </summary>
    [SerializeField]
    private TMP_TextColorButton button;

    /// <summary>
    /// Reference to the LocalizeStringEvent for localization purposes.
    /// </summary>
    [SerializeField]
    private LocalizeStringEvent localizationString;

    /// <summary>
    /// Reference to the Image component on the image with rounded corners answering for showing the main menu button.
    /// </summary>
    [SerializeField]
    private Image buttonImage;

    #endregion Serialized variables
    #region Private variables

    /// <summary>
    /// Menu background in assigned to the button.
    /// </summary>
    private Sprite background;

    /// <summary>
    /// Gets the background sprite assigned to this button.
    /// </summary>
    public Sprite Background { get => background; }

    /// <summary>
    /// Reference to the <see cref="MainMenuNavigation"/> component.
    /// Called when a button is selected.
    /// </summary>
    private MainMenuNavigation mainMenuNavigation;

    #endregion Private variables
    //---------------------------------------------------------------
    #region Initialization

    /// <summary>
    /// Initializes the MainMenuButton with the parent MainMenuNavigation reference, callback, localized string reference, and background sprite.
    /// </summary>
    /// <param name="mainMenuNavigation">Reference to the <see cref="MainMenuNavigation"/> component.</param>
    /// <param name="onClickCallback">The callback invoked when the button is clicked.</param>
    /// <param name="localizedString">The localized string reference for the button.</param>
    /// <param name="visualsData">Visual data set for the buttons.</param>
    /// <param name="backgroundSprite">The background sprite for this button.</param>
    public void Initialize(MainMenuNavigation mainMenuNavigation, UnityAction onClickCallback, LocalizedString localizedString, ButtonVisualsData visualsData, Sprite backgroundSprite)
    {
        // Initialize must run before any selection event, or OnSelect dereferences a null
        // navigation.
        this.mainMenuNavigation = mainMenuNavigation;
        // Listeners are added, never removed, so a second Initialize would run both callbacks.
        button.onClick.AddListener(onClickCallback);
        localizationString.StringReference = localizedString;
        background = backgroundSprite;
        // Only the normal sprite comes from visualsData; the background sprite is kept for
        // OnSelect.
        buttonImage.sprite = visualsData.ButtonSprite;
    }

    #endregion Initialization
    //---------------------------------------------------------------
    #region Events and Event Handling

    /// <summary>
    /// Sets the selected game object on the event system to this button when the pointer ENTERS this button and
    /// changes the appearance of the button until the pointer exits.
    /// </summary>
    /// <param name="eventData">Pointer event data pertaining to the event.</param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        //Simulate as though keyboard select was done. This way the script
        //that changes the button's highlight/select image assets needs to
        //attach to the OnSelect(BaseEventData eventData) method rather than
        //this method as it is trickier to programmatically set the event
        //background data information to something useful.
        EventSystem.current.SetSelectedGameObject(gameObject);
    }

    /// <summary>
    /// Does nothing; the selected appearance is kept when the pointer leaves the button.
    /// </summary>
    /// <param name="eventData">Pointer event data pertaining to the event.</param>
    public void OnPointerExit(PointerEventData eventData)
    {
        // There's really nothing to do here.
    }

    /// <summary>
    /// Handles what happens when this button is selected, either via pointer transformation or a 'navigation' movement with a controller.
    /// </summary>
    /// <param name="eventData">Base pointer event data pertaining to the event.</param>
    public void OnSelect(BaseEventData eventData)
    {
        // Background may be null when no sprite was found for this entry; that null is passed on
        // as it is.
        mainMenuNavigation.SetNewBackground(background);
    }

    /// <summary>
    /// Not needed. This method will be left blank.
    /// </summary>
    /// <param name="eventData">Base pointer event data pertaining to the event.</param>

    public void OnDeselect(BaseEventData eventData)
    {
    }

    #endregion Events and Event Handling

}
