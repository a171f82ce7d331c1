using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles updating the visibility of button bars based on the current state.
/// </summary>
/// <remarks>
/// This script is responsible for managing the display state of two types of button bars:
/// - Left group of buttons
/// - Right group of buttons
/// The visibility of each button in these groups is determined by matching it with the current state
/// provided to the <see cref="UpdateButtons"/> method.
/// </remarks>
public class ButtonStripUpdater : MonoBehaviour
{
    /// <summary>
    /// Contains a list of left-side button objects, each associated with a specific button strip option and a UI GameObject.
    /// </summary>
    [SerializeField]
    private List<LeftButtonObject> leftButtonObjects;

    /// <summary>
    /// Represents a list of right-side button objects, each associated with a specific button strip option and a UI GameObject.
    /// </summary>
    [SerializeField]
    private List<RightButtonObject> rightButtonObjects;

    /// <summary>
    /// Updates the visibility of buttons in both the left and right button groups based on the current state.
    /// </summary>
    /// <param name="currentLeft">The current state of buttons in the left group.</param>
    /// <param name="currentRight">The current state of buttons in the right group.</param>
    public void UpdateButtons(ButtonStripLeftOptions currentLeft, ButtonStripRightOption currentRight)
    {
        // Activates its own object so a caller that only enables the parent still sees the
        // buttons.
        gameObject.SetActive(true);
        foreach (var buttonInfo in leftButtonObjects)
        {
            // Left options are flags: a button shows when its option is contained in currentLeft,
            // so several can show at once. An entry whose option is the zero flag always shows,
            // because HasFlag of zero is true.
            buttonInfo.Button.SetActive(currentLeft.HasFlag(buttonInfo.Option));
        }

        foreach (var buttonInfo in rightButtonObjects)
        {
            // Right options are matched exactly, so at most the buttons bound to that one value
            // show.
            buttonInfo.Button.SetActive(currentRight == buttonInfo.Option);
        }
    }

    /// <summary>
    /// A serializable class that associates a left-side button with its corresponding button strip option and UI GameObject.
    /// </summary>
    [Serializable]
    private class LeftButtonObject
    {
        /// <summary>
        /// The left-side button strip option this button represents.
        /// </summary>
        [SerializeField]
        private ButtonStripLeftOptions option;

        /// <summary>
        /// Holds a reference to the GameObject associated with this button.
        /// Used to manage the visibility and interaction state of the button in the UI.
        /// </summary>
        [SerializeField]
        private GameObject button;

        /// <summary>
        /// Gets the button strip option associated with this button.
        /// </summary>
        /// <value>
        /// The button strip option associated with this button.
        /// </value>
        public ButtonStripLeftOptions Option => option;

        /// <summary>
        /// Gets the GameObject associated with this button.
        /// </summary>
        /// <value>
        /// The GameObject associated with this button.
        /// </value>
        public GameObject Button => button;
    }

    /// <summary>
    /// A serializable class that associates a right-side button with its corresponding button strip option and UI GameObject.
    /// </summary>
    [Serializable]
    private class RightButtonObject
    {
        /// <summary>
        /// The right-side button strip option this button represents.
        /// </summary>
        [SerializeField]
        private ButtonStripRightOption option;

        /// <summary>
        /// Holds a reference to the GameObject associated with this button.
        /// Used to manage the visibility and interaction state of the button in the UI.
        /// </summary>
        [SerializeField]
        private GameObject button;

        /// <summary>
        /// Gets the button strip option associated with this button.
        /// </summary>
        /// <value>
        /// The button strip option associated with this button.
        /// </value>
        public ButtonStripRightOption Option => option;

        /// <summary>
        /// Gets the GameObject associated with this button.
        /// </summary>
        /// <value>
        /// The GameObject associated with this button.
        /// </value>
        public GameObject Button => button;
    }
}
