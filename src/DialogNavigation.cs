using UnityEngine.EventSystems;

/// <summary>
/// Abstract base class for dialog navigation.
/// </summary>
public abstract class DialogNavigation : BaseNavigator
{
    /// <summary>
    /// Holds a reference to the previously selected UI GameObject.
    /// </summary>
    private UnityEngine.GameObject previousButton;

    /// <summary>
    /// Opens the dialog.
    /// </summary>
    public override void Open()
    {
        if (EventSystem.current != null)
        {
            // Remembers the selection and clears it, so navigation input goes to the dialog rather
            // than the menu behind it.
            previousButton = EventSystem.current.currentSelectedGameObject;
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    /// <summary>
    /// Closes the dialog.
    /// </summary>
    public override void Close()
    {
        if (EventSystem.current != null)
        {
            // Clearing first makes the reselection raise select events even if the same object was
            // selected.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(previousButton);
        }
    }

    /// <summary>
    /// Invokes when an "cancel" action is called.
    /// </summary>
    private void OnCancel()
    {
        Close();
    }
}
