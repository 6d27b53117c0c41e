// Stand-in for Unity's Input System: binding overrides, interactive rebinding (the next control pressed
// becomes the binding's override path) and human-readable control paths.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class InputActionRebindingExtensions
    {
        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, InputBinding bindingOverride)
        {
            if (bindingIndex < 0 || bindingIndex >= action.bindingList.Count)
                throw new ArgumentOutOfRangeException(nameof(bindingIndex), $"Binding index {bindingIndex} is out of range for action '{action}' with {action.bindingList.Count} bindings");
            var b = action.bindingList[bindingIndex];
            // Only overridePath is carried over, so overrideInteractions and overrideProcessors of
            // the given binding are ignored, whereas Unity copies all three;
            // RemoveBindingOverride, built on this, likewise clears only the path.
            b.overridePath = bindingOverride.overridePath;
            action.bindingList[bindingIndex] = b;
        }

        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path) =>
            action.ApplyBindingOverride(bindingIndex, new InputBinding { overridePath = path });

        // Overrides every binding of the action that the given binding (as a mask) matches.
        public static void ApplyBindingOverride(this InputAction action, InputBinding bindingOverride)
        {
            for (int i = 0; i < action.bindingList.Count; i++)
                if (bindingOverride.Matches(action.bindingList[i])) action.ApplyBindingOverride(i, bindingOverride);
        }

        public static void ApplyBindingOverride(this InputAction action, string newPath, string group = null, string path = null) =>
            action.ApplyBindingOverride(new InputBinding { overridePath = newPath, groups = group, path = path });

        public static void RemoveBindingOverride(this InputAction action, int bindingIndex) =>
            action.ApplyBindingOverride(bindingIndex, new InputBinding());

        public static void RemoveAllBindingOverrides(this InputAction action)
        {
            for (int i = 0; i < action.bindingList.Count; i++) action.RemoveBindingOverride(i);
        }

        public static string GetBindingDisplayString(this InputAction action, int bindingIndex, InputBinding.DisplayStringOptions options = 0)
        {
            var b = action.bindingList[bindingIndex];
            var humanOptions = (options & InputBinding.DisplayStringOptions.DontOmitDevice) != 0 ? 0 : InputControlPath.HumanReadableStringOptions.OmitDevice;
            if (!b.isComposite)
                return InputControlPath.ToHumanReadableString((options & InputBinding.DisplayStringOptions.IgnoreBindingOverrides) != 0 ? b.path : b.effectivePath, humanOptions);
            var parts = new List<string>();
            for (int i = bindingIndex + 1; i < action.bindingList.Count && action.bindingList[i].isPartOfComposite; i++)
                parts.Add(action.GetBindingDisplayString(i, options));
            // Composite parts are always joined with "/"; Unity formats a composite by its
            // display-format string, so a modifier-plus-button composite reads with "+" there but
            // "/" here.
            return string.Join("/", parts);
        }

        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = -1) =>
            new RebindingOperation().WithAction(action).WithTargetBinding(bindingIndex);

        // Waits, frame by frame, for a control to be pressed: a canceling control cancels, an excluded one
        // is passed over, any other becomes the override path of the target binding.
        public sealed class RebindingOperation : IDisposable
        {
            private readonly List<string> excluded = new List<string>();
            private readonly List<string> cancelingThrough = new List<string>();
            private Action<RebindingOperation> onComplete, onCancel;
            private int bindingIndex = -1;

            public InputAction action { get; private set; }
            public InputControl selectedControl { get; private set; }
            public bool started { get; private set; }
            public bool completed { get; private set; }
            public bool canceled { get; private set; }

            public RebindingOperation WithAction(InputAction action) { this.action = action; return this; }
            public RebindingOperation WithTargetBinding(int bindingIndex) { this.bindingIndex = bindingIndex; return this; }
            public RebindingOperation WithControlsExcluding(string path) { excluded.Add(path); return this; }
            public RebindingOperation WithCancelingThrough(string binding) { cancelingThrough.Add(binding); return this; }
            public RebindingOperation OnComplete(Action<RebindingOperation> callback) { onComplete = callback; return this; }
            public RebindingOperation OnCancel(Action<RebindingOperation> callback) { onCancel = callback; return this; }

            public RebindingOperation Start()
            {
                if (action == null) throw new InvalidOperationException("Must set action to rebind with WithAction()");
                if (action.enabled) throw new InvalidOperationException($"Cannot rebind action '{action}' while it is enabled");
                started = true;
                completed = canceled = false;
                if (!InputSystem.rebinds.Contains(this)) InputSystem.rebinds.Add(this);
                return this;
            }

            public void Cancel()
            {
                if (!started) return;
                Stop();
                canceled = true;
                onCancel?.Invoke(this);
            }

            public void Dispose() => Stop();

            private void Stop()
            {
                started = false;
                InputSystem.rebinds.Remove(this);
            }

            private static bool Names(List<string> paths, InputControl control) =>
                paths.Exists(p => InputSystem.Resolve(p).Exists(c => c == control || IsWithin(control, c)));

            private static bool IsWithin(InputControl control, InputControl outer)
            {
                for (var c = control; c != null; c = c.parent) if (c == outer) return true;
                return false;
            }

            internal void Evaluate()
            {
                foreach (var device in InputSystem.deviceList)
                {
                    if (!device.enabled) continue;
                    foreach (var control in device.AllControls())
                    {
                        if (control.children.Count > 0 || control.synthetic || !control.changedThisFrame || !control.IsPressed()) continue;
                        if (Names(cancelingThrough, control)) { Cancel(); return; }
                        if (Names(excluded, control)) continue;
                        selectedControl = control;
                        int index = bindingIndex >= 0 ? bindingIndex : 0;
                        action.ApplyBindingOverride(index, new InputBinding { overridePath = "<" + device.layout + ">" + control.path.Substring(device.name.Length + 1) });
                        Stop();
                        completed = true;
                        onComplete?.Invoke(this);
                        return;
                    }
                }
            }
        }
    }

    public static class InputControlPath
    {
        [Flags]
        public enum HumanReadableStringOptions { None = 0, OmitDevice = 2, UseShortNames = 4 }

        // "<Keyboard>/leftShift" -> "Left Shift [Keyboard]" (or "Left Shift" without the device).
        public static string ToHumanReadableString(string path, HumanReadableStringOptions options = HumanReadableStringOptions.None, InputControl control = null)
        {
            if (string.IsNullOrEmpty(path)) return string.Empty;
            var parts = path.TrimStart('/').Split('/');
            var found = InputSystem.Resolve(path);
            var names = new List<string>();
            for (int i = 1; i < parts.Length; i++) names.Add(InputControl.ToDisplayName(parts[i]));
            string text = found.Count > 0 ? found[0].displayName : string.Join(" ", names);
            // UseShortNames and the control argument have no effect here; in Unity, UseShortNames
            // switches to the controls' short display names.
            if ((options & HumanReadableStringOptions.OmitDevice) != 0 || parts.Length < 2) return text;
            return text + " [" + parts[0].Trim('<', '>') + "]";
        }
    }
}
