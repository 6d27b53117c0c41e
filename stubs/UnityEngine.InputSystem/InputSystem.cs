// Stand-in for Unity's Input System: the device list, layouts, and the input queue (InputQueue) that the
// host or a test fills with presses, releases and moves; the queue is applied when a frame starts
// (UnityEngine.EngineLoop.FrameStarted), then the enabled actions see the new state and fire.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public enum InputDeviceChange { Added, Removed, Disconnected, Reconnected, Enabled, Disabled, UsageChanged, ConfigurationChanged }

    public static class InputSystem
    {
        internal static readonly List<InputDevice> deviceList = new List<InputDevice>();
        internal static readonly List<Action> queue = new List<Action>();
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();
        internal static readonly List<InputActionRebindingExtensions.RebindingOperation> rebinds = new List<InputActionRebindingExtensions.RebindingOperation>();
        private static readonly Dictionary<string, Type> layouts = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        static InputSystem()
        {
            foreach (var t in new[] { typeof(Keyboard), typeof(Mouse), typeof(Touchscreen), typeof(Gamepad), typeof(XInput.XInputController),
                         typeof(DualShock.DualShockGamepad), typeof(DualShock.DualShock4GamepadHID), typeof(Switch.SwitchProControllerHID) })
                layouts[t.Name] = t;
            // This machine has a keyboard and a mouse; a gamepad or touchscreen comes when the host or a test adds one.
            AddDevice(nameof(Keyboard));
            AddDevice(nameof(Mouse));
            EngineLoop.FrameStarted += Update;
        }

        private static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        internal static int frame;
        private static int lastDeviceId;
        internal static double time => clock.Elapsed.TotalSeconds;

        public static ReadOnlyArray<InputDevice> devices => new ReadOnlyArray<InputDevice>(deviceList.ToArray());
        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        /// <summary>Raised after each frame of input has been applied.</summary>
        public static event Action onAfterUpdate;

        // The project-wide actions.
        public static InputActionAsset actions { get; set; }

        public static void RegisterLayout<T>(string name = null, InputDeviceMatcher? matches = null) => layouts[name ?? typeof(T).Name] = typeof(T);

        // A layout given as JSON ("name", "extend"): devices of the new name are built as the layout it extends.
        public static void RegisterLayoutOverride(string json, string name = null)
        {
            var o = JObject.Parse(json);
            string baseLayout = (string)o["extend"];
            name = name ?? (string)o["name"];
            if (name != null && baseLayout != null && layouts.TryGetValue(baseLayout, out var t) && !layouts.ContainsKey(name)) layouts[name] = t;
        }

        // A layout named after a built-in kind of device ("VirtualMouse") gives that kind of device.
        public static InputDevice AddDevice(string layout, string name = null)
        {
            if (!layouts.TryGetValue(layout, out var type))
            {
                foreach (var pair in layouts)
                    if (layout.EndsWith(pair.Key, StringComparison.OrdinalIgnoreCase) && typeof(InputDevice).IsAssignableFrom(pair.Value)) type = pair.Value;
                if (type == null) throw new ArgumentException($"Cannot find layout '{layout}'", nameof(layout));
            }
            var device = (InputDevice)Activator.CreateInstance(type);
            device.layout = layout;
            device.deviceId = ++lastDeviceId;
            string baseName = name ?? layout;
            device.name = baseName;
            for (int i = 1; deviceList.Exists(d => d.name == device.name); i++) device.name = baseName + i;
            device.Build();
            deviceList.Add(device);
            device.MakeCurrent();
            onDeviceChange?.Invoke(device, InputDeviceChange.Added);
            return device;
        }

        public static void RemoveDevice(InputDevice device)
        {
            if (!deviceList.Remove(device)) return;
            device.Removed();
            onDeviceChange?.Invoke(device, InputDeviceChange.Removed);
        }

        public static void AddDeviceUsage(InputDevice device, string usage) => device.usages.Add(usage);

        public static void DisableDevice(InputDevice device)
        {
            device.enabled = false;
            onDeviceChange?.Invoke(device, InputDeviceChange.Disabled);
        }

        public static void EnableDevice(InputDevice device)
        {
            device.enabled = true;
            onDeviceChange?.Invoke(device, InputDeviceChange.Enabled);
        }

        public static void QueueStateEvent<TState>(InputDevice device, TState state) where TState : struct, IInputStateTypeInfo =>
            queue.Add(() => state.ApplyTo(device));

        // One frame of input: last frame's values are kept, the queued input is applied, then the actions
        // and any interactive rebinding see it.
        internal static void Update()
        {
            frame++;
            foreach (var d in deviceList) d.BeginFrame();
            var events = queue.ToArray();
            queue.Clear();
            foreach (var e in events) e();
            foreach (var a in enabledActions.ToArray()) a.Evaluate();
            foreach (var r in rebinds.ToArray()) r.Evaluate();
            onAfterUpdate?.Invoke();
        }

        // Every control (or device) a path names ("<Keyboard>/space", "<Mouse>", "<Gamepad>/leftStick/x", "/Mouse1/position", "*/leftButton").
        internal static List<InputControl> Resolve(string path, IEnumerable<InputDevice> among = null)
        {
            var found = new List<InputControl>();
            if (string.IsNullOrEmpty(path)) return found;
            var parts = path.TrimStart('/').Split('/');
            string head = parts[0];
            foreach (var d in among ?? deviceList)
            {
                if (d == null || !d.enabled || !deviceList.Contains(d)) continue;
                bool match = head == "*" ||
                             head.StartsWith("<") && d.IsLayout(head.Trim('<', '>')) ||
                             string.Equals(head, d.name, StringComparison.OrdinalIgnoreCase);
                if (!match) continue;
                InputControl c = d;
                for (int i = 1; i < parts.Length && c != null; i++) c = c.Find(parts[i]);
                if (c != null) found.Add(c);
            }
            return found;
        }
    }

    public struct InputDeviceMatcher
    {
        private List<KeyValuePair<string, object>> patterns;

        private InputDeviceMatcher With(string key, object value)
        {
            var m = this;
            m.patterns = new List<KeyValuePair<string, object>>(patterns ?? new List<KeyValuePair<string, object>>()) { new KeyValuePair<string, object>(key, value) };
            return m;
        }

        public InputDeviceMatcher WithInterface(string pattern) => With("interface", pattern);
        public InputDeviceMatcher WithManufacturer(string pattern) => With("manufacturer", pattern);
        public InputDeviceMatcher WithProduct(string pattern) => With("product", pattern);
        public InputDeviceMatcher WithCapability<TValue>(string path, TValue value) => With(path, value);
    }

    // The input queue: what the host or a test feeds in, as a player would. Paths name controls as bindings
    // do ("<Keyboard>/space", "<Mouse>/leftButton", "<Gamepad>/leftStick", "/Gamepad1/buttonSouth",
    // "<Touchscreen>/touch0"); the first device that has the control takes it. Applied at the next frame start.
    public static class InputQueue
    {
        public static void Press(string path) => Enqueue(path, 1f);
        public static void Release(string path) => Enqueue(path, 0f);
        public static void Move(string path, Vector2 value) => Enqueue(path, value);
        public static void Move(string path, float value) => Enqueue(path, value);

        private static void Enqueue(string path, object value) => InputSystem.queue.Add(() =>
        {
            var controls = InputSystem.Resolve(path);
            if (controls.Count == 0) throw new ArgumentException($"No device has the control '{path}'", nameof(path));
            controls[0].Set(value);
            controls[0].device.MakeCurrent();
        });
    }
}

namespace UnityEngine.InputSystem.LowLevel
{
    public interface IInputStateTypeInfo
    {
        void ApplyTo(InputDevice device);
    }

    public struct MouseState : IInputStateTypeInfo
    {
        public Vector2 position;
        public Vector2 delta;
        public Vector2 scroll;
        public ushort buttons;

        void IInputStateTypeInfo.ApplyTo(InputDevice device)
        {
            var mouse = (Mouse)device;
            mouse.position.Set(position);
            mouse.delta.Set(delta);
            mouse.scroll.Set(scroll);
            mouse.leftButton.Set((buttons & 1) != 0 ? 1f : 0f);
            mouse.rightButton.Set((buttons & 2) != 0 ? 1f : 0f);
            mouse.middleButton.Set((buttons & 4) != 0 ? 1f : 0f);
        }
    }

    public static class InputState
    {
        public static void Change<TValue>(InputControl<TValue> control, TValue value) where TValue : struct => control.Set(value);
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        private readonly TValue[] array;

        public ReadOnlyArray(TValue[] array) { this.array = array; }

        public int Count => array?.Length ?? 0;
        public TValue this[int index] => array != null ? array[index] : throw new IndexOutOfRangeException();
        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(array ?? Array.Empty<TValue>())).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public static implicit operator ReadOnlyArray<TValue>(TValue[] array) => new ReadOnlyArray<TValue>(array);
    }
}
