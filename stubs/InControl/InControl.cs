// Stand-in for InControl: InputManager, InputDevice, InputControl, InputControlType, written from the game's calls; not InControl's code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace InControl
{
    public enum InputControlType
    {
        None,
        LeftStickUp, LeftStickLeft, LeftStickX, LeftStickY, RightStickX, RightStickY,
        DPadLeft, DPadX, DPadY,
        LeftBumper, RightBumper, LeftTrigger, RightTrigger,
        Action1, Action2, Action3, Action4, Action10,
        Start, Back, Menu, Options, View, Command, RightCommand, PS4_Options, Analog2, NAV_BUTTON_UP
    }

    public class OneAxisInputControl
    {
        float value;
        bool lastPressed;
        int changeFrame = -1;

        public float Value => value;
        public bool IsPressed => value != 0f;
        // True in the frame a press or release becomes visible (the next frame when the host sets it between frames).
        public bool WasPressed => IsPressed && !lastPressed && changeFrame == Time.frameCount;
        public bool WasReleased => !IsPressed && lastPressed && changeFrame == Time.frameCount;

        // Host-facing: sets the control's value (1 or 0 for a button, -1..1 for an axis).
        public void SetValue(float newValue)
        {
            bool pressed = IsPressed;
            value = newValue;
            if (pressed != IsPressed)
            {
                lastPressed = pressed;
                changeFrame = Time.frameCount + 1;
            }
        }
    }

    public class InputControl : OneAxisInputControl
    {
        public InputControl(InputControlType target) { Target = target; }
        public InputControlType Target { get; }
    }

    public class InputDevice
    {
        // A device that is not there: every control reads 0 and is never pressed.
        public static readonly InputDevice Null = new InputDevice("None");

        readonly List<InputControl> controls = new List<InputControl>();

        // Host-facing: a device with one control of every type.
        public InputDevice(string name)
        {
            Name = name;
            foreach (InputControlType type in Enum.GetValues(typeof(InputControlType)))
            {
                controls.Add(type == InputControlType.None ? null : new InputControl(type));
            }
            Controls = controls.AsReadOnly();
        }

        public string Name { get; }
        public ReadOnlyCollection<InputControl> Controls { get; }

        public InputControl GetControl(InputControlType controlType)
        {
            return controls[(int)controlType] ?? new InputControl(InputControlType.None);
        }
    }

    public static class InputManager
    {
        static readonly List<InputDevice> devices = new List<InputDevice>();

        public static ReadOnlyCollection<InputDevice> Devices { get; } = devices.AsReadOnly();
        public static InputDevice ActiveDevice => devices.Count > 0 ? devices[devices.Count - 1] : InputDevice.Null;

        // As InControl's keyboard detection: a keyboard key held in the engine's Input (not a mouse button or gamepad control).
        public static bool AnyKeyIsPressed
        {
            get { return Enum.GetValues<KeyCode>().Any(k => k > KeyCode.None && k < KeyCode.Mouse0 && Input.GetKey(k)); }
        }

        // Host-facing: plug in and pull out devices.
        public static void AttachDevice(InputDevice device) { devices.Add(device); }
        public static void DetachDevice(InputDevice device) { devices.Remove(device); }
    }
}
