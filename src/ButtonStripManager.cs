using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shows the hints for the top of a stack of pushed states, so nested screens restore the previous
/// hints on Pop.
/// </summary>
public class ButtonStripManager : ControlSwapper
{
    /// <summary>
    /// A stack containing state tuples representing various button configurations.
    /// Each tuple contains: ButtonStripLeftOptions (left button settings) and ButtonStripRightOption (right button setting).
    /// </summary>
    private readonly Stack<(ButtonStripLeftOptions leftButtons, ButtonStripRightOption rightButton)> stateStack = new();
    /// <summary>
    /// Indicates whether the button strip is currently visible or hidden.
    /// </summary>
    private bool isVisible = true;

    /// <summary>
    /// Gets or sets a value indicating whether the component is visible.
    /// </summary>
    /// <remarks>
    /// Set this property to false to hide the component before the modal has been displayed.
    /// </remarks>
    public bool IsVisible
    {
        // Visibility is kept apart from the stack, so hiding and showing again restores whatever
        // state is on top.
        get => isVisible;
        set
        {
            // Setting the same value again still refreshes the strip.
            isVisible = value;
            UpdateButtons();
        }
    }

    /// <summary>
    /// Updates the state by pushing a new state to the stack.
    /// </summary>
    /// <param name="leftButtons">The ButtonStripLeftOptions flags to push onto the state.</param>
    /// <param name="rightButton">The ButtonStripRightOption to push onto the state.</param>
    /// <remarks>
    /// This method pushes the provided left buttons and right button onto the stack,
    /// and calls UpdateButtons to refresh the UI accordingly.
    /// </remarks>
    public void Push(ButtonStripLeftOptions leftButtons, ButtonStripRightOption rightButton)
    {
        stateStack.Push((leftButtons, rightButton));
        UpdateButtons();
    }

    /// <summary>
    /// Removes the top item from the state stack, if any exist, and updates the UI.
    /// </summary>
    /// <remarks>
    /// If the stack is empty, this method does nothing.
    /// After removing an item, <see cref="UpdateButtons"/> is called to refresh the UI.
    /// </remarks>
    public void Pop()
    {
        // Popping an empty stack is a no-op, so an extra Pop leaves the strip hidden rather than
        // throwing.
        if (stateStack.Any())
        {
            stateStack.Pop();
            UpdateButtons();
        }
    }

    /// <summary>
    /// Updates the visibility and content of the action bars based on the current state and visibility settings.
    /// </summary>
    /// <remarks>
    /// - If the state stack is empty or the component is not visible, the button strip is deactivated.
    /// - If the state stack is populated and the component is visible:
    ///   - The currently active action bar is determined using <see cref="GetActiveBar"/>.
    ///   - The action bar is activated and its buttons are updated based on the current state flags.
    ///   Left buttons are updated by checking flags, and the right button is set to the current option.
    /// </remarks>
    private void UpdateButtons()
    {
        // With nothing pushed the strip stays hidden even when IsVisible is true.
        if (!stateStack.Any() || !IsVisible)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        // Both bars are turned off first so that only the bar for the current input device stays
        // on after the swap.
        mouseBar.gameObject.SetActive(false);
        gamepadBar.gameObject.SetActive(false);

        // The active bar must carry a ButtonStripUpdater; otherwise bar is null and the next call
        // throws.
        var bar = GetActiveBar().GetComponent<ButtonStripUpdater>();
        var (currentLeft, currentRight) = stateStack.Peek();

        bar.UpdateButtons(currentLeft, currentRight);
        bar.gameObject.SetActive(true);
    }

    /// <summary>
    /// Handles changes to the control state by updating the buttons accordingly.
    /// </summary>
    /// <remarks>
    /// This method should be called when the control state changes to refresh button states.
    /// </remarks>
    private void OnControlStateChanged()
    {
        // Re-evaluates which bar is active, because the input device may have changed since the
        // last push.
        UpdateButtons();
    }
}
