using UnityEngine;

/// <summary>
/// Base for screens opened and closed by the menu controller; Initialize must run before Open.
/// </summary>
public abstract class BaseNavigator : MonoBehaviour
{
    protected IMenuNavigationController NavigationController { get; private set; }
    public abstract void Open();
    public abstract void Close();

    public void Initialize(IMenuNavigationController navigationController)
    {
        this.NavigationController = navigationController;
    }
}
