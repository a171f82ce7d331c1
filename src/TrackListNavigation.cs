/*
 * Track list popup dialog. Awake builds the list and collects its buttons in child order, so a
 * button's position matches its track index. Open is refused in states where the controller blocks
 * the track list; otherwise it pushes a button-strip state and selects the current track's button,
 * and Close pops that state. OnTrackChanged moves the selection only while the popup is open.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TrackListNavigation : DialogNavigation
{
    [SerializeField]
    private GameObject contentObject;

    [SerializeField]
    private PopulateTracksScrollView populateTracksScrollView;
    private Button[] trackButtons;

    public bool IsActive => gameObject.activeInHierarchy;

    public bool CanDisplayTrackPopup()
    {
        return NavigationController.CanDisplayTrackList();
    }

    public override void Open()
    {
        if (!CanDisplayTrackPopup())
        {
            return;
        }
        
        gameObject.SetActive(true);
        base.Open();
        ServiceLocator.Get<ButtonStripService>().PushState(ButtonStripLeftOptions.ChangeTrackButtons | ButtonStripLeftOptions.Export | ButtonStripLeftOptions.TogglePauseMusic,
            ButtonStripRightOption.Back);
        // trackButtons is indexed by the jukebox's current track, which relies on the Awake order
        // matching the track order.
        EventSystem.current.SetSelectedGameObject(trackButtons[FindObjectOfType<Jukebox>().CurrentTrack].gameObject);
    }

    public override void Close()
    {
        base.Close();
        ServiceLocator.Get<ButtonStripService>().PopState();
        gameObject.SetActive(false);
    }

    public void OnTrackChanged(int currentTrackIndex)
    {
        if (IsActive)
        {
            EventSystem.current.SetSelectedGameObject(trackButtons[currentTrackIndex].gameObject);
        }
    }

    void Awake()
    {
        populateTracksScrollView.PopulateList();
        // The buttons are collected after PopulateList, so they include every generated track
        // button.
        trackButtons = contentObject.GetComponentsInChildren<Button>();
    }

    private void OnDisplayExportConfirmDialog()
    {
        NavigationController.DisplayExportConfirmDialog();
    }
}
