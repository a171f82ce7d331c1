using UnityEngine;

/// <summary>
/// Abstract class representing a base navigator for handling main menu.
/// </summary>
public abstract class BaseNavigator : MonoBehaviour
{
    /// <summary>
    /// Gets the navigation controller instance.
    /// </summary>
    protected IMenuNavigationController NavigationController { get; private set; }

    /// <summary>
    /// Initializes the navigator with the specified navigation controller.
    /// </summary>
    /// <param name="navigationController">The navigation controller.</param>
    public void Initialize(IMenuNavigationController navigationController)
    {
        // Must be called before any member uses NavigationController, which stays null until then.
        NavigationController = navigationController;
    }

    /// <summary>
    /// Opens the navigation interface.
    /// </summary>
    public abstract void Open();

    /// <summary>
    /// Closes the navigation interface.
    /// </summary>
    public abstract void Close();
}
