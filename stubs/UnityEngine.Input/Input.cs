// Stand-in for the Unity engine's legacy input class (Input, KeyCode, Touch, TouchPhase). It reads the same
// devices as the Input System stand-in, so what the input queue (UnityEngine.InputSystem.InputQueue)
// presses, releases and moves is seen here too. The axes and buttons are the engine's default ones.
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine
{
    /// <summary>
    /// The members here number 0, 1, 2 and on in the order listed, unlike Unity's KeyCode, whose
    /// values follow character codes (Backspace 8, Space 32, A 97), so an int cast to KeyCode or a
    /// stored key number means another key here.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, CapsLock, Numlock, ScrollLock, KeypadEnter, Menu,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, LeftAlt, LeftWindows, LeftCommand,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, D, E, F, L, Q, R, S, W, Z, F1, F2, F3, F4, F5,
        Mouse0, Mouse1, Mouse2, JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly Dictionary<KeyCode, string> paths = new Dictionary<KeyCode, string>
        {
            { KeyCode.Return, "<Keyboard>/enter" }, { KeyCode.KeypadEnter, "<Keyboard>/numpadEnter" }, { KeyCode.Numlock, "<Keyboard>/numLock" },
            { KeyCode.LeftControl, "<Keyboard>/leftCtrl" }, { KeyCode.LeftWindows, "<Keyboard>/leftMeta" }, { KeyCode.LeftCommand, "<Keyboard>/leftMeta" },
            { KeyCode.Menu, "<Keyboard>/contextMenu" }, { KeyCode.Mouse0, "<Mouse>/leftButton" }, { KeyCode.Mouse1, "<Mouse>/rightButton" },
            { KeyCode.Mouse2, "<Mouse>/middleButton" }, { KeyCode.JoystickButton0, "<Gamepad>/buttonSouth" }, { KeyCode.JoystickButton1, "<Gamepad>/buttonEast" },
            { KeyCode.JoystickButton2, "<Gamepad>/buttonWest" }, { KeyCode.JoystickButton3, "<Gamepad>/buttonNorth" },
        };

        // The engine's default axes and buttons: negative controls, positive controls, and analog controls.
        private static readonly Dictionary<string, string[][]> axes = new Dictionary<string, string[][]>
        {
            { "Horizontal", new[] { new[] { "<Keyboard>/a", "<Keyboard>/leftArrow" }, new[] { "<Keyboard>/d", "<Keyboard>/rightArrow" }, new[] { "<Gamepad>/leftStick/x" } } },
            { "Vertical", new[] { new[] { "<Keyboard>/s", "<Keyboard>/downArrow" }, new[] { "<Keyboard>/w", "<Keyboard>/upArrow" }, new[] { "<Gamepad>/leftStick/y" } } },
            { "Mouse X", new[] { new string[0], new string[0], new[] { "<Mouse>/delta/x" } } },
            { "Mouse Y", new[] { new string[0], new string[0], new[] { "<Mouse>/delta/y" } } },
            { "Mouse ScrollWheel", new[] { new string[0], new string[0], new[] { "<Mouse>/scroll/y" } } },
            { "Fire1", new[] { new string[0], new[] { "<Keyboard>/leftCtrl", "<Mouse>/leftButton", "<Gamepad>/buttonSouth" }, new string[0] } },
            { "Fire2", new[] { new string[0], new[] { "<Keyboard>/leftAlt", "<Mouse>/rightButton", "<Gamepad>/buttonEast" }, new string[0] } },
            { "Fire3", new[] { new string[0], new[] { "<Keyboard>/leftShift", "<Mouse>/middleButton", "<Gamepad>/buttonWest" }, new string[0] } },
            { "Jump", new[] { new string[0], new[] { "<Keyboard>/space", "<Gamepad>/buttonNorth" }, new string[0] } },
            { "Submit", new[] { new string[0], new[] { "<Keyboard>/enter", "<Keyboard>/space", "<Gamepad>/buttonSouth" }, new string[0] } },
            { "Cancel", new[] { new string[0], new[] { "<Keyboard>/escape", "<Gamepad>/buttonEast" }, new string[0] } },
        };

        private static IEnumerable<AxisControl> Controls(IEnumerable<string> controlPaths)
        {
            foreach (var p in controlPaths)
                foreach (var c in InputSystem.InputSystem.Resolve(p))
                    if (c is AxisControl a) yield return a;
        }

        private static IEnumerable<ButtonControl> Buttons(KeyCode key)
        {
            if (key == KeyCode.None) return new ButtonControl[0];
            string n = key.ToString();
            string path = paths.TryGetValue(key, out var p) ? p
                : n.StartsWith("Alpha") ? "<Keyboard>/" + n.Substring(5)
                : "<Keyboard>/" + char.ToLowerInvariant(n[0]) + n.Substring(1);
            var list = new List<ButtonControl>();
            foreach (var c in Controls(new[] { path })) list.Add((ButtonControl)c);
            return list;
        }

        private static IEnumerable<ButtonControl> Buttons(string buttonName)
        {
            foreach (var c in Controls(axes.TryGetValue(buttonName, out var a) ? a[1] : new string[0]))
                if (c is ButtonControl b) yield return b;
        }

        private static bool Any(IEnumerable<ButtonControl> buttons, Func<ButtonControl, bool> test)
        {
            foreach (var b in buttons) if (test(b)) return true;
            return false;
        }

        public static bool GetKey(KeyCode key) => Any(Buttons(key), b => b.isPressed);
        public static bool GetKeyDown(KeyCode key) => Any(Buttons(key), b => b.wasPressedThisFrame);
        public static bool GetKeyUp(KeyCode key) => Any(Buttons(key), b => b.wasReleasedThisFrame);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        // An axis or button name the engine's defaults don't hold has no control behind it and reads nothing.
        public static bool GetButton(string buttonName) => Any(Buttons(buttonName), b => b.isPressed);
        public static bool GetButtonDown(string buttonName) => Any(Buttons(buttonName), b => b.wasPressedThisFrame);
        public static bool GetButtonUp(string buttonName) => Any(Buttons(buttonName), b => b.wasReleasedThisFrame);

        /// <summary>
        /// GetAxis returns the raw value with no smoothing, whereas Unity moves keyboard axes
        /// toward their target over time by each axis's sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            // A name missing from the table gives 0 here, and the button methods give false; Unity
            // throws an ArgumentException for an axis or button that is not set up.
            if (!axes.TryGetValue(axisName, out var a)) return 0f;
            float value = 0f;
            foreach (var c in Controls(a[0])) if (c.ReadValue() >= InputControl.PressPoint) value = -1f;
            foreach (var c in Controls(a[1])) if (c.ReadValue() >= InputControl.PressPoint) value = value < 0 ? 0f : 1f;
            foreach (var c in Controls(a[2])) if (Math.Abs(c.ReadValue()) > Math.Abs(value)) value = c.ReadValue();
            return value;
        }

        // Any key or mouse button held (the keyboard's "anyKey" control follows every key).
        public static bool anyKey => Any(Controls(new[] { "<Keyboard>/anyKey", "<Mouse>/leftButton", "<Mouse>/rightButton", "<Mouse>/middleButton" }).OfType<ButtonControl>(), b => b.isPressed);

        public static bool mousePresent => Mouse.current != null;
        public static Vector3 mousePosition => Mouse.current != null ? (Vector3)Mouse.current.position.ReadValue() : Vector3.zero;
        public static Vector2 mouseScrollDelta => Mouse.current != null ? Mouse.current.scroll.ReadValue() : Vector2.zero;

        public static string[] GetJoystickNames() => Gamepad.all.Count == 0 ? new string[0] : Array.ConvertAll(new List<Gamepad>(Gamepad.all).ToArray(), g => g.name);

        // Touches down now or lifted this frame, from the touchscreen.
        public static Touch[] touches
        {
            get
            {
                var list = new List<Touch>();
                var screen = Touchscreen.current;
                if (screen == null || !screen.added) return list.ToArray();
                for (int i = 0; i < screen.touches.Count; i++)
                {
                    var t = screen.touches[i];
                    if (!t.press.isPressed && !t.press.wasReleasedThisFrame) continue;
                    var delta = new Vector2(t.position.x.current - t.position.x.previous, t.position.y.current - t.position.y.previous);
                    list.Add(new Touch
                    {
                        fingerId = i,
                        position = t.position.ReadValue(),
                        phase = t.press.wasPressedThisFrame ? TouchPhase.Began : t.press.wasReleasedThisFrame ? TouchPhase.Ended
                            : delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary,
                    });
                }
                return list.ToArray();
            }
        }

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }
}
