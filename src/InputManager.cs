/*
 * Central input hub that listens to every action fired by the current action map. The jukebox
 * reacts to its track and pause actions right away, and an "On<ActionName>" message is queued for
 * each performed action. Update then delivers the queued messages to the highest-priority active
 * screen and to this object. The queue is cleared every frame, even when no screen is active.
 * Control scheme changes toggle the cursor and UI raycasting, and OnControlStateChanged is
 * broadcast to this object's children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using System.Linq;
using System;

/// <summary>Responsible for handling global input as well as passing messages on to other objects.</summary>
public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Performed actions waiting for Update; the queue is filled from input callbacks and emptied
    /// every frame.
    /// </summary>
    private List<(string, InputAction.CallbackContext)> queuedMessages = new List<(string, InputAction.CallbackContext)>();
    private const SendMessageOptions SEND_MESSAGE_OPTIONS = SendMessageOptions.DontRequireReceiver;
    /// <summary>
    /// Order must match the ControlScheme enum, because the enum value is taken from the position
    /// in this list.
    /// </summary>
    private static readonly List<string> CONTROL_SCHEME_NAMES = new List<string>() {
        $"{ControlScheme.Gamepad}",
        $"{ControlScheme.KeyboardMouse}",
    };
    private const string PREVIOUS_TRACK = "PreviousTrack";
    private const string NEXT_TRACK = "NextTrack";
    private const string PAUSE_MUSIC = "PauseMusic";
    
    [Tooltip("Priority ordered list of all screens that can recieve input. If 2 screens are up " +
        "at once, only the earlier one in the list will recieve input.")]
    [SerializeField] List<GameObject> screensByPriority;
    [SerializeField] PlayerInput playerInput;
    [SerializeField] GraphicRaycaster graphicRaycaster;
    [SerializeField] private Jukebox jukebox;

    public ControlScheme GetCurrentControlScheme()
    {
        // Maps the PlayerInput scheme name to the enum by list position, e.g. "KeyboardMouse" is
        // index 1, which is ControlScheme.KeyboardMouse.
        return (ControlScheme)CONTROL_SCHEME_NAMES.IndexOf(playerInput.currentControlScheme);
    }

    public void TrySetControlScheme(ControlScheme controlScheme)
    {
        switch (controlScheme)
        {
            case ControlScheme.Gamepad:
                TrySetDeviceAsControlScheme<Gamepad>();
                break;
            case ControlScheme.KeyboardMouse:
                // The keyboard device stands for the keyboard-and-mouse scheme.
                TrySetDeviceAsControlScheme<Keyboard>();
                break;
            default:
                Debug.LogError($"ControlScheme {controlScheme} not handled.");
                break;
        }
    }

    //Triggered on PlayerInput Events control binding.
    public void OnControlsChanged()
    {
        bool isMouse = (GetCurrentControlScheme() == ControlScheme.KeyboardMouse);

        if (isMouse)
        {
            Cursor.visible = true;
            // UI raycasts run only while the keyboard-mouse scheme is current.
            graphicRaycaster.enabled = true;
        }
        else
        {
            Cursor.visible = false;
            graphicRaycaster.enabled = false;
        }

        // Reaches this object and all its children, e.g. ControlSwapper components; there is no
        // error if nothing responds.
        gameObject.BroadcastMessage("OnControlStateChanged", SEND_MESSAGE_OPTIONS);
    }

    //Passes the "Cancel" message on to the current screen.
    public void GoBack()
    {
        // Does nothing when no listed screen is active.
        GetCurrentScreen()?.SendMessage("OnCancel", SEND_MESSAGE_OPTIONS);
    }

    private void Start()
    {
        // Every action in the current map funnels into OnActionTriggered.
        playerInput.currentActionMap.actionTriggered += OnActionTriggered;
    }

    private void OnActionTriggered(InputAction.CallbackContext inputContext)
    {
        // Ignores the started and canceled phases, so each press is handled once.
        if (!inputContext.performed)
            return;
            
        var actionName = inputContext.action.name;

        // Jukebox actions are handled here immediately and are still queued below, so screens
        // receive them too.
        switch (actionName)
        {
            case PREVIOUS_TRACK:
                jukebox.PreviousTrack();
                break;
            case NEXT_TRACK:
                jukebox.NextTrack();
                break;
            case PAUSE_MUSIC:
                jukebox.TogglePauseUnpauseMusic();
                break;
        }

        // Example: the action "NextTrack" is queued as the message "OnNextTrack".
        string messageName = "On" + actionName;
        queuedMessages.Add((messageName, inputContext));
    }

    private void Update()
    {
        if (queuedMessages.Any())
        {
            SendQueuedMessagesToCurrentScreen();
        }
    }

    private void SendQueuedMessagesToCurrentScreen()
    {
        var currentScreen = GetCurrentScreen();
        if (currentScreen != null)
        {
            foreach (var inputEvent in queuedMessages)
            {
                currentScreen.SendMessage(inputEvent.Item1, inputEvent.Item2, SEND_MESSAGE_OPTIONS);
                // Components on this manager's own object receive the same message as the screen.
                gameObject.SendMessage(inputEvent.Item1, inputEvent.Item2, SEND_MESSAGE_OPTIONS);
            }
        }

        // Clears even when no screen was active, so input arriving while no screen is shown is
        // dropped and never delivered later.
        queuedMessages.Clear();
    }

    private GameObject GetCurrentScreen()
    {
        // The first active screen in list order wins; returns null when none is active in the
        // hierarchy.
        return screensByPriority.Find((GameObject screen) =>
        {
            return screen.activeInHierarchy;
        });
    }

    private void TrySetDeviceAsControlScheme<TDevice>() where TDevice : InputDevice
    {
        TDevice device = InputSystem.GetDevice<TDevice>();

        // Switches only if a device of that type is present; otherwise the scheme stays unchanged.
        if (device != null)
        {
            playerInput.SwitchCurrentControlScheme(device);
        }
    }

    public enum ControlScheme //Keep names the same as in the InputSystem asset.
    {
        Gamepad,
        KeyboardMouse
    }
}
