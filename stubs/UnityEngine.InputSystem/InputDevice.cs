// Stand-in for Unity's Input System: the devices (keyboard, mouse, gamepads, touchscreen) and their controls.
// No device is read: their controls change only through the input queue (InputQueue) or InputState.Change.
// A key pressed on the keyboard sends its character (US layout, shift for the upper row) to onTextInput.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputDevice : InputControl
    {
        public InputDevice()
        {
            device = this;
            // Every device is named after its class, so two gamepads of one type share a name and
            // a path; Unity makes device names unique by adding a number.
            name = GetType().Name;
        }

        public bool added => InputSystem.deviceList.Contains(this);
        public bool enabled { get; internal set; } = true;
        internal readonly List<string> usages = new List<string>();
        public int deviceId { get; internal set; }

        public override object ReadValueAsObject() => null;
        public override float EvaluateMagnitude() => 0;
        internal override void Set(object value) { }

        public virtual void MakeCurrent() { }

        // Called when the device is removed from the system.
        protected virtual void OnRemoved() { }
        internal void Removed() => OnRemoved();

        // The layouts this device answers to in a "<Layout>" path: its class and the classes it derives from.
        internal bool IsLayout(string layout)
        {
            if (string.Equals(layout, this.layout, StringComparison.OrdinalIgnoreCase)) return true;
            for (var t = GetType(); t != typeof(InputControl); t = t.BaseType)
                if (string.Equals(t.Name, layout, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        internal string layout;
    }

    public enum Key
    {
        /// <summary>
        /// Unity's Key enum also has OEM1 to OEM5 and IMESelected, which this one lacks, so the
        /// keyboard builds no controls for them.
        /// </summary>
        None, Space, Enter, Tab, Backquote, Quote, Semicolon, Comma, Period, Slash, Backslash, LeftBracket, RightBracket, Minus, Equals,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Digit1, Digit2, Digit3, Digit4, Digit5, Digit6, Digit7, Digit8, Digit9, Digit0,
        LeftShift, RightShift, LeftAlt, RightAlt, LeftCtrl, RightCtrl, LeftMeta, RightMeta, ContextMenu,
        Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Backspace, PageDown, PageUp, Home, End, Insert, Delete, CapsLock, NumLock, PrintScreen, ScrollLock, Pause,
        NumpadEnter, NumpadDivide, NumpadMultiply, NumpadPlus, NumpadMinus, NumpadPeriod, NumpadEquals,
        Numpad0, Numpad1, Numpad2, Numpad3, Numpad4, Numpad5, Numpad6, Numpad7, Numpad8, Numpad9,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    }

    public class Keyboard : InputDevice
    {
        private readonly Dictionary<Key, KeyControl> keys = new Dictionary<Key, KeyControl>();

        public static Keyboard current { get; private set; }

        internal override void Build()
        {
            foreach (Key k in Enum.GetValues(typeof(Key)))
            {
                if (k == Key.None) continue;
                string n = k.ToString();
                n = n.StartsWith("Digit") ? n.Substring(5) : char.ToLowerInvariant(n[0]) + n.Substring(1);
                var key = Add<KeyControl>(n);
                key.keyCode = k;
                if (n.Length == 1) key.displayName = n.ToUpperInvariant();
                keys[k] = key;
            }
            shiftKey = Add<ButtonControl>("shift");
            ctrlKey = Add<ButtonControl>("ctrl");
            altKey = Add<ButtonControl>("alt");
            anyKey = Add<ButtonControl>("anyKey");
            shiftKey.synthetic = ctrlKey.synthetic = altKey.synthetic = anyKey.synthetic = true;
        }

        /// <summary>The character each key types, without and with shift.</summary>
        private static readonly Dictionary<Key, string> characters = new Dictionary<Key, string>
        {
            [Key.Space] = "  ", [Key.Backquote] = "`~", [Key.Quote] = "'\"", [Key.Semicolon] = ";:", [Key.Comma] = ",<", [Key.Period] = ".>",
            [Key.Slash] = "/?", [Key.Backslash] = "\\|", [Key.LeftBracket] = "[{", [Key.RightBracket] = "]}", [Key.Minus] = "-_", [Key.Equals] = "=+",
            [Key.Digit1] = "1!", [Key.Digit2] = "2@", [Key.Digit3] = "3#", [Key.Digit4] = "4$", [Key.Digit5] = "5%",
            [Key.Digit6] = "6^", [Key.Digit7] = "7&", [Key.Digit8] = "8*", [Key.Digit9] = "9(", [Key.Digit0] = "0)",
        };

        /// <summary>The characters typed, one a key press.</summary>
        public event Action<char> onTextInput;

        // The combined keys (shift, ctrl, alt, any key) follow the keys they stand for.
        internal override void ChildChanged(InputControl child)
        {
            if (child is KeyControl key && key.current >= PressPoint && key.previous < PressPoint)
            {
                bool shift = this[Key.LeftShift].isPressed || this[Key.RightShift].isPressed;
                if (key.keyCode >= Key.A && key.keyCode <= Key.Z)
                    onTextInput?.Invoke((char)((shift ? 'A' : 'a') + (key.keyCode - Key.A)));
                else if (characters.TryGetValue(key.keyCode, out string typed))
                    onTextInput?.Invoke(typed[shift ? 1 : 0]);
            }
            shiftKey.current = Math.Max(this[Key.LeftShift].current, this[Key.RightShift].current);
            ctrlKey.current = Math.Max(this[Key.LeftCtrl].current, this[Key.RightCtrl].current);
            altKey.current = Math.Max(this[Key.LeftAlt].current, this[Key.RightAlt].current);
            float any = 0;
            foreach (var k in keys.Values) any = Math.Max(any, k.current);
            anyKey.current = any;
        }

        public KeyControl this[Key key] => keys[key];
        public ButtonControl shiftKey { get; private set; }
        private ButtonControl ctrlKey, altKey, anyKey;
        public KeyControl spaceKey => keys[Key.Space];
        public KeyControl tabKey => keys[Key.Tab];
        public KeyControl hKey => keys[Key.H];
        public KeyControl kKey => keys[Key.K];
        public KeyControl digit0Key => keys[Key.Digit0];
        public KeyControl digit1Key => keys[Key.Digit1];
        public KeyControl digit2Key => keys[Key.Digit2];
        public KeyControl digit3Key => keys[Key.Digit3];
        public KeyControl digit4Key => keys[Key.Digit4];
        public KeyControl digit5Key => keys[Key.Digit5];
        public KeyControl digit6Key => keys[Key.Digit6];
        public KeyControl digit7Key => keys[Key.Digit7];
        public KeyControl digit8Key => keys[Key.Digit8];
        public KeyControl digit9Key => keys[Key.Digit9];
        public KeyControl f5Key => keys[Key.F5];
        public KeyControl f6Key => keys[Key.F6];
        public KeyControl f12Key => keys[Key.F12];

        /// <summary>
        /// Keyboard, like Mouse and Touchscreen, never clears current when removed, because only
        /// Gamepad overrides OnRemoved; Unity resets current for each of them on removal.
        /// </summary>
        public override void MakeCurrent() => current = this;
    }

    public class Pointer : InputDevice
    {
        public Vector2Control position { get; private set; }
        public DeltaControl delta { get; private set; }
        public ButtonControl press { get; private set; }

        internal override void Build()
        {
            position = Add<Vector2Control>("position");
            delta = Add<DeltaControl>("delta");
            press = Add<ButtonControl>("press");
            press.synthetic = true;
        }
    }

    public class Mouse : Pointer
    {
        public static Mouse current { get; private set; }

        public DeltaControl scroll { get; private set; }
        public ButtonControl leftButton { get; private set; }
        internal ButtonControl rightButton { get; private set; }
        internal ButtonControl middleButton { get; private set; }

        internal override void Build()
        {
            base.Build();
            scroll = Add<DeltaControl>("scroll");
            leftButton = Add<ButtonControl>("leftButton");
            rightButton = Add<ButtonControl>("rightButton");
            middleButton = Add<ButtonControl>("middleButton");
        }

        internal override void ChildChanged(InputControl child)
        {
            if (child == leftButton) press.current = leftButton.current;
        }

        public void WarpCursorPosition(Vector2 position) => this.position.Set(position);

        public override void MakeCurrent() => current = this;
    }

    // A touchscreen: touch0..touch9, each with its own press and position.
    public class Touchscreen : Pointer
    {
        public static Touchscreen current { get; private set; }
        public ReadOnlyArray<TouchControl> touches { get; private set; }

        /// <summary>
        /// The touches do not feed the screen's Pointer position and press, which stay unchanged
        /// when a touch moves; in Unity they follow the primary touch.
        /// </summary>
        internal override void Build()
        {
            base.Build();
            var list = new TouchControl[10];
            for (int i = 0; i < list.Length; i++) list[i] = Add<TouchControl>("touch" + i);
            touches = new ReadOnlyArray<TouchControl>(list);
        }

        public override void MakeCurrent() => current = this;
    }

    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; private set; }
        public static ReadOnlyArray<Gamepad> all => new ReadOnlyArray<Gamepad>(InputSystem.deviceList.FindAll(d => d is Gamepad).ConvertAll(d => (Gamepad)d).ToArray());

        /// <summary>The speeds the rumble motors were last set to (0 to 1): the low-frequency (left) and high-frequency (right) motor.</summary>
        public float lowFrequencyMotorSpeed { get; private set; }
        public float highFrequencyMotorSpeed { get; private set; }

        public void SetMotorSpeeds(float lowFrequency, float highFrequency)
        {
            // The speeds are only recorded here; Unity sends them to the device as a rumble
            // command.
            lowFrequencyMotorSpeed = lowFrequency;
            highFrequencyMotorSpeed = highFrequency;
        }

        public void ResetHaptics() => SetMotorSpeeds(0f, 0f);

        public ButtonControl buttonSouth { get; private set; }
        public ButtonControl buttonNorth { get; private set; }
        public ButtonControl buttonEast { get; private set; }
        public ButtonControl buttonWest { get; private set; }
        public ButtonControl startButton { get; private set; }
        public ButtonControl selectButton { get; private set; }
        public ButtonControl leftShoulder { get; private set; }
        public ButtonControl rightShoulder { get; private set; }
        public ButtonControl leftTrigger { get; private set; }
        public ButtonControl rightTrigger { get; private set; }
        public ButtonControl leftStickButton { get; private set; }
        public ButtonControl rightStickButton { get; private set; }
        public ButtonControl aButton => buttonSouth;
        public ButtonControl squareButton => buttonWest;
        public StickControl leftStick { get; private set; }
        public StickControl rightStick { get; private set; }
        public DpadControl dpad { get; private set; }

        internal override void Build()
        {
            buttonSouth = Add<ButtonControl>("buttonSouth");
            buttonNorth = Add<ButtonControl>("buttonNorth");
            buttonEast = Add<ButtonControl>("buttonEast");
            buttonWest = Add<ButtonControl>("buttonWest");
            startButton = Add<ButtonControl>("start");
            selectButton = Add<ButtonControl>("select");
            leftShoulder = Add<ButtonControl>("leftShoulder");
            rightShoulder = Add<ButtonControl>("rightShoulder");
            leftTrigger = Add<ButtonControl>("leftTrigger");
            rightTrigger = Add<ButtonControl>("rightTrigger");
            leftStickButton = Add<ButtonControl>("leftStickPress");
            rightStickButton = Add<ButtonControl>("rightStickPress");
            leftStick = Add<StickControl>("leftStick");
            rightStick = Add<StickControl>("rightStick");
            dpad = Add<DpadControl>("dpad");
        }

        public override void MakeCurrent() => current = this;
        protected override void OnRemoved() { if (current == this) current = null; }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class TouchControl : InputControl<Vector2>
    {
        public ButtonControl press { get; private set; }
        public Vector2Control position { get; private set; }

        internal override void Build()
        {
            // A touch has only press and position here; Unity's TouchControl also carries touch
            // id, phase, delta, pressure and more.
            press = Add<ButtonControl>("press");
            position = Add<Vector2Control>("position");
        }

        public override Vector2 ReadValue() => position.ReadValue();
        public override float EvaluateMagnitude() => press.current;
        internal override void Set(object value)
        {
            if (value is Vector2) position.Set(value);
            else press.Set(value);
        }
    }
}

namespace UnityEngine.InputSystem.XInput
{
    public class XInputController : Gamepad { }
}

namespace UnityEngine.InputSystem.DualShock
{
    public class DualShockGamepad : Gamepad { }
    public class DualShock4GamepadHID : DualShockGamepad { }
}

namespace UnityEngine.InputSystem.Switch
{
    public class SwitchProControllerHID : Gamepad { }
}
