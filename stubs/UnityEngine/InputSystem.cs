// Stand-in for Unity's Input System package (PlayerInput, InputAction, InputSystem devices): only
// the members that src/ and player/ call, plus host calls that press and release an action.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputDevice
    {
    }

    public class Keyboard : InputDevice
    {
    }

    public class Gamepad : InputDevice
    {
    }

    public static class InputSystem
    {
        /// <summary>
        /// A keyboard and a gamepad are connected.
        /// </summary>
        private static readonly InputDevice[] devices = { new Keyboard(), new Gamepad() };

        public static TDevice GetDevice<TDevice>() where TDevice : InputDevice
        {
            return devices.OfType<TDevice>().FirstOrDefault();
        }
    }

    public class InputAction
    {
        private object value = Vector2.zero;
        private bool pressed;

        public string name { get; }

        internal InputAction(string name)
        {
            this.name = name;
        }

        public bool IsPressed() => pressed;

        public TValue ReadValue<TValue>() where TValue : struct => (TValue)value;

        public struct CallbackContext
        {
            public InputAction action { get; internal set; }
            public bool performed { get; internal set; }
        }

        internal void Set(bool isPressed, object newValue)
        {
            pressed = isPressed;
            value = newValue;
        }
    }

    public class InputActionMap
    {
        private readonly Dictionary<string, InputAction> actions = new Dictionary<string, InputAction>();

        public event Action<InputAction.CallbackContext> actionTriggered;

        /// <summary>
        /// Host call: the action is pressed with this value, and performed is raised.
        /// </summary>
        public void Press(string actionName, Vector2 value)
        {
            var action = FindAction(actionName);
            action.Set(true, value);
            actionTriggered?.Invoke(new InputAction.CallbackContext { action = action, performed = true });
        }

        /// <summary>
        /// Host call: the action is released.
        /// </summary>
        public void Release(string actionName)
        {
            FindAction(actionName).Set(false, Vector2.zero);
        }

        private InputAction FindAction(string actionName)
        {
            if (!actions.TryGetValue(actionName, out var action))
            {
                actions[actionName] = action = new InputAction(actionName);
            }

            return action;
        }
    }

    public class PlayerInput : MonoBehaviour
    {
        public InputActionMap currentActionMap { get; } = new InputActionMap();
        public string currentControlScheme { get; private set; } = "KeyboardMouse";

        /// <summary>
        /// Raised when the control scheme changes.
        /// </summary>
        public event Action<PlayerInput> onControlsChanged;

        public bool SwitchCurrentControlScheme(params InputDevice[] devices)
        {
            string scheme = devices.Any(d => d is Gamepad) ? "Gamepad" : "KeyboardMouse";
            if (scheme != currentControlScheme)
            {
                currentControlScheme = scheme;
                onControlsChanged?.Invoke(this);
            }

            return true;
        }
    }
}
