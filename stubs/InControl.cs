// Stand-in for the InControl gamepad library: a host or test attaches and detaches plain devices
// and sets their controls; InputManager.Update turns that into IsPressed, WasPressed and Value.
using System;
using System.Collections.Generic;
using System.Linq;

namespace InControl
{
    public class InputControl
    {
        float next;
        public float Value { get; private set; }
        public bool IsPressed { get; private set; }
        public bool WasPressed { get; private set; }

        /// <summary>For a host or test: the control's state from the next InputManager.Update on (1 = pressed).</summary>
        public void Set(float value) => next = value;

        internal void Commit()
        {
            Value = next;
            WasPressed = next != 0 && !IsPressed;
            // Any nonzero value counts as pressed here, including a negative stick value, whereas
            // InControl compares the magnitude against a threshold.
            IsPressed = next != 0;
        }
    }

    public class InputDevice
    {
        public InputControl Action1 { get; } = new InputControl();
        public InputControl Action2 { get; } = new InputControl();
        public InputControl Action3 { get; } = new InputControl();
        public InputControl DPadUp { get; } = new InputControl();
        public InputControl DPadDown { get; } = new InputControl();
        public InputControl DPadLeft { get; } = new InputControl();
        public InputControl DPadRight { get; } = new InputControl();
        public InputControl LeftStickX { get; } = new InputControl();
        public InputControl LeftStickY { get; } = new InputControl();
        public InputControl MenuButton { get; } = new InputControl();
        public bool MenuWasPressed => MenuButton.WasPressed;

        internal IEnumerable<InputControl> Controls =>
            new[] { Action1, Action2, Action3, DPadUp, DPadDown, DPadLeft, DPadRight, LeftStickX, LeftStickY, MenuButton };
    }

    public static class InputManager
    {
        public static List<InputDevice> Devices { get; } = new List<InputDevice>();
        public static event Action<InputDevice> OnDeviceAttached;
        public static event Action<InputDevice> OnDeviceDetached;
        public static bool MenuWasPressed => Devices.Any(d => d.MenuWasPressed);

        /// <summary>
        /// The body is empty here, while InControl's Setup starts its device managers; in this stub
        /// a device exists only after AttachDevice.
        /// </summary>
        public static void Setup() { }

        public static void Update()
        {
            foreach (var control in Devices.SelectMany(d => d.Controls)) control.Commit();
        }

        public static void AttachDevice(InputDevice device)
        {
            Devices.Add(device);
            OnDeviceAttached?.Invoke(device);
        }

        public static void DetachDevice(InputDevice device)
        {
            Devices.Remove(device);
            OnDeviceDetached?.Invoke(device);
        }
    }
}
