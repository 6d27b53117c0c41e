// Stand-in for Unity's Input System: an action holds its bindings and its enabled state; once a frame
// (InputSystem.Update) an enabled action reads the controls its bindings name and fires started,
// performed and canceled with a CallbackContext that carries the value.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public struct InputBinding
    {
        [Flags]
        public enum DisplayStringOptions { DontUseShortDisplayNames = 1, DontOmitDevice = 2, DontIncludeInteractions = 4, IgnoreBindingOverrides = 8 }

        public string name { get; set; }
        public Guid id { get; set; }
        public string path { get; set; }
        public string overridePath { get; set; }
        public string interactions { get; set; }
        public string processors { get; set; }
        public string groups { get; set; }
        public string action { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }
        public string effectivePath => overridePath ?? path;
        public bool hasOverrides => overridePath != null;

        public InputBinding(string path, string action = null, string groups = null, string processors = null, string interactions = null, string name = null)
        {
            this = default;
            this.path = path;
            this.action = action;
            this.groups = groups;
            this.processors = processors;
            this.interactions = interactions;
            this.name = name;
            id = Guid.NewGuid();
        }

        // Used as a mask: every field it sets must match (groups as one of the ';'-separated groups).
        internal bool Matches(InputBinding other)
        {
            if (id != Guid.Empty && id != other.id) return false;
            if (path != null && !string.Equals(path, other.path, StringComparison.OrdinalIgnoreCase)) return false;
            if (action != null && !string.Equals(action, other.action, StringComparison.OrdinalIgnoreCase)) return false;
            if (name != null && !string.Equals(name, other.name, StringComparison.OrdinalIgnoreCase)) return false;
            if (groups != null && Array.IndexOf((other.groups ?? "").Split(';'), groups) < 0) return false;
            return true;
        }
    }

    public class InputAction
    {
        internal readonly List<InputBinding> bindingList = new List<InputBinding>();
        private object currentValue;
        private bool pressed;
        private int pressedFrame = -1, releasedFrame = -1, performedFrame = -1;

        public InputAction(string name = null, InputActionType type = default, string binding = null, string interactions = null,
            string processors = null, string expectedControlType = null)
        {
            this.name = name;
            this.type = type;
            this.expectedControlType = expectedControlType;
            // The interactions and processors strings are only stored on the binding and are never
            // applied when the action reads its value; the Input System runs processors on the
            // value and lets interactions decide when the action starts and performs.
            if (binding != null)
                bindingList.Add(new InputBinding(binding, name, null, processors, interactions));
        }

        public string name { get; internal set; }
        public Guid id { get; internal set; } = Guid.NewGuid();
        public InputActionType type { get; internal set; }
        internal string expectedControlType;
        public InputActionMap actionMap { get; internal set; }
        public bool enabled { get; private set; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public InputControl activeControl { get; private set; }
        public bool triggered => performedFrame == InputSystem.frame;
        public ReadOnlyArray<InputBinding> bindings => new ReadOnlyArray<InputBinding>(bindingList.ToArray());

        public ReadOnlyArray<InputControl> controls
        {
            get
            {
                var all = new List<InputControl>();
                foreach (var b in bindingList)
                    if (!b.isComposite) all.AddRange(Resolve(b));
                return new ReadOnlyArray<InputControl>(all.ToArray());
            }
        }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            phase = InputActionPhase.Waiting;
            InputSystem.enabledActions.Add(this);
        }

        // An action that is in progress is canceled when it is disabled.
        public void Disable()
        {
            if (!enabled) return;
            if (phase == InputActionPhase.Started || phase == InputActionPhase.Performed)
                Fire(canceled, InputActionPhase.Canceled);
            enabled = false;
            pressed = false;
            currentValue = null;
            activeControl = null;
            phase = InputActionPhase.Disabled;
            InputSystem.enabledActions.Remove(this);
        }

        public TValue ReadValue<TValue>() where TValue : struct => Convert<TValue>(currentValue);
        public bool IsPressed() => pressed;
        public bool inProgress => phase == InputActionPhase.Started || phase == InputActionPhase.Performed;
        public bool WasPressedThisFrame() => pressedFrame == InputSystem.frame;
        public bool WasReleasedThisFrame() => releasedFrame == InputSystem.frame;
        internal bool WasPerformedThisFrame() => performedFrame == InputSystem.frame;

        public int GetBindingIndexForControl(InputControl control)
        {
            for (int i = 0; i < bindingList.Count; i++)
                if (!bindingList[i].isComposite && Resolve(bindingList[i]).Contains(control)) return i;
            return -1;
        }

        public CompositeSyntax AddCompositeBinding(string composite, string interactions = null, string processors = null)
        {
            bindingList.Add(new InputBinding(composite, name, null, processors, interactions) { isComposite = true, name = composite });
            return new CompositeSyntax(this);
        }

        public struct CompositeSyntax
        {
            private readonly InputAction action;

            internal CompositeSyntax(InputAction action) { this.action = action; }

            public CompositeSyntax With(string name, string binding, string groups = null, string processors = null)
            {
                action.bindingList.Add(new InputBinding(binding, action.name, groups, processors, null, name) { isPartOfComposite = true });
                return this;
            }
        }

        private List<InputControl> Resolve(InputBinding binding) =>
            InputSystem.Resolve(binding.effectivePath, actionMap?.devices ?? actionMap?.asset?.devices);

        // The strongest of the bound controls (or composites) gives the action its value.
        private void Read(out object value, out InputControl control, out float magnitude)
        {
            value = null;
            control = null;
            magnitude = 0;
            for (int i = 0; i < bindingList.Count; i++)
            {
                var b = bindingList[i];
                if (b.isPartOfComposite) continue;
                if (b.isComposite)
                {
                    var parts = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
                    InputControl strongest = null;
                    float strongestMagnitude = 0;
                    for (int j = i + 1; j < bindingList.Count && bindingList[j].isPartOfComposite; j++)
                        foreach (var c in Resolve(bindingList[j]))
                        {
                            float m = c.EvaluateMagnitude();
                            parts[bindingList[j].name] = Math.Max(parts.TryGetValue(bindingList[j].name, out var p) ? p : 0, m);
                            if (m > strongestMagnitude) { strongest = c; strongestMagnitude = m; }
                        }
                    object v = Composite(b.path, parts);
                    float mag = v is Vector2 v2 ? v2.magnitude : Math.Abs((float)v);
                    if (mag > magnitude || value == null) { value = v; control = strongest; magnitude = mag; }
                    continue;
                }
                foreach (var c in Resolve(b))
                {
                    float m = c.EvaluateMagnitude();
                    if (m > magnitude || value == null) { value = c.ReadValueAsObject(); control = c; magnitude = m; }
                }
            }
        }

        private static object Composite(string composite, Dictionary<string, float> parts)
        {
            float Part(string part) => parts.TryGetValue(part, out var v) ? v : 0;
            string kind = composite.Split('(')[0];
            switch (kind.ToLowerInvariant())
            {
                case "2dvector":
                case "dpad":
                    // Parameters in parentheses, such as mode, are dropped, so each part keeps its
                    // analog magnitude and the vector is shortened only past length 1: a
                    // half-pressed right part gives (0.5, 0). The Input System's default
                    // DigitalNormalized mode treats each part as on or off and normalizes any
                    // nonzero result, giving (1, 0).
                    var v = new Vector2(Part("right") - Part("left"), Part("up") - Part("down"));
                    return v.magnitude > 1 ? v.normalized : v;
                case "1daxis":
                case "axis":
                    return Part("positive") - Part("negative");
                case "onemodifier":
                case "buttonwithonemodifier":
                    return Part("modifier") >= InputControl.PressPoint ? Math.Max(Part("button"), Part("binding")) : 0f;
                default:
                    float max = 0;
                    foreach (var p in parts.Values) max = Math.Max(max, p);
                    return max;
            }
        }

        internal void Evaluate()
        {
            Read(out var value, out var control, out var magnitude);
            if (magnitude <= 0) value = null;
            bool changed = !Equals(value, currentValue);
            currentValue = value;
            activeControl = magnitude > 0 ? control : null;

            bool nowPressed = magnitude >= InputControl.PressPoint;
            if (nowPressed && !pressed) pressedFrame = InputSystem.frame;
            if (!nowPressed && pressed) releasedFrame = InputSystem.frame;
            pressed = nowPressed;

            bool wasInProgress = phase == InputActionPhase.Started || phase == InputActionPhase.Performed;
            bool actuated = type == InputActionType.Button ? nowPressed : magnitude > 0;
            if (type == InputActionType.PassThrough)
            {
                if (changed) Perform(control);
            }
            else if (actuated && !wasInProgress)
            {
                Fire(started, InputActionPhase.Started, control);
                Perform(control);
            }
            else if (actuated && changed && type == InputActionType.Value)
                Perform(control);
            else if (!actuated && wasInProgress)
            {
                Fire(canceled, InputActionPhase.Canceled, control);
                phase = InputActionPhase.Waiting;
            }
        }

        private void Perform(InputControl control)
        {
            performedFrame = InputSystem.frame;
            Fire(performed, InputActionPhase.Performed, control);
        }

        private void Fire(Action<CallbackContext> callbacks, InputActionPhase newPhase, InputControl control = null)
        {
            phase = newPhase;
            callbacks?.Invoke(new CallbackContext(this, newPhase, control ?? activeControl, currentValue));
        }

        internal static TValue Convert<TValue>(object value) where TValue : struct
        {
            if (value == null) return default;
            if (value is TValue v) return v;
            // A number converts to another IConvertible type here, so a float can be read as int.
            // The Input System throws InvalidOperationException when TValue is any type other than
            // the control's value type.
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(TValue)))
                return (TValue)System.Convert.ChangeType(value, typeof(TValue));
            throw new InvalidOperationException($"Cannot read value of type '{typeof(TValue).Name}' from a control of value type '{value.GetType().Name}'");
        }

        public override string ToString() => actionMap != null ? actionMap.name + "/" + name : name;

        public struct CallbackContext
        {
            private readonly object value;

            internal CallbackContext(InputAction action, InputActionPhase phase, InputControl control, object value)
            {
                this.action = action;
                this.phase = phase;
                this.control = control;
                this.value = value;
                time = InputSystem.time;
            }

            public InputAction action { get; }
            public InputActionPhase phase { get; }
            public InputControl control { get; }
            public double time { get; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;

            public TValue ReadValue<TValue>() where TValue : struct => Convert<TValue>(value);
            public bool ReadValueAsButton() => value is Vector2 v ? v.magnitude >= InputControl.PressPoint : Convert<float>(value) >= InputControl.PressPoint;
        }
    }
}
