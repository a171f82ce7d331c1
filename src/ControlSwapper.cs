using UnityEngine;
using static InputManager;

/// <summary>Generic component for showing/hiding Objects based on the current input scheme.</summary>
public class ControlSwapper : MonoBehaviour
{
    [Header("Swappable Panels")]
    public GameObject mouseBar;
    public GameObject gamepadBar;

    protected GameObject GetActiveBar()
    {
        // Any scheme other than KeyboardMouse selects gamepadBar.
        return ServiceLocator.Get<InputManagerService>().CurrentControlScheme == ControlScheme.KeyboardMouse ? mouseBar : gamepadBar;
    }
    
    void Start()
    {
        SwapControls();
    }

    private void SwapControls()
    {
        // Both bars are hidden first, so after a switch exactly one is active.
        mouseBar.SetActive(false);
        gamepadBar.SetActive(false);
        
        var activeObject = GetActiveBar();

        activeObject.SetActive(true);
    }

    // Triggered from the BroadcastMessage in the Input Manager.
    private void OnControlStateChanged() 
    {
        SwapControls();
    }
}
