// Stand-in for Unity's Input System: the controls of a device (keys, buttons, axes, sticks, d-pads).
// Each leaf control holds the value the input queue last set and the value it had when the frame began.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public abstract class InputControl
    {
        internal const float PressPoint = 0.5f;
        internal readonly List<InputControl> children = new List<InputControl>();

        public string name { get; internal set; }
        public string displayName { get; internal set; }
        public InputControl parent { get; internal set; }
        public InputDevice device { get; internal set; }
        // Made from other controls (shift from the two shift keys): never picked when rebinding.
        internal bool synthetic;
        public string path => parent == null ? "/" + name : parent.path + "/" + name;

        public abstract object ReadValueAsObject();
        public abstract float EvaluateMagnitude();
        public float magnitude => EvaluateMagnitude();
        /// <summary>
        /// The default press point is the fixed 0.5 of PressPoint, where Unity reads
        /// InputSystem.settings.defaultButtonPressPoint (0.5 unless changed); ButtonControl's
        /// isPressed and wasPressed/ReleasedThisFrame use the same constant, with no per-button
        /// press point as Unity's ButtonControl has.
        /// </summary>
        public bool IsPressed(float buttonPressPoint = 0) => EvaluateMagnitude() >= (buttonPressPoint > 0 ? buttonPressPoint : PressPoint);

        internal virtual bool changedThisFrame
        {
            get { foreach (var c in children) if (c.changedThisFrame) return true; return false; }
        }

        internal T Add<T>(string childName) where T : InputControl, new()
        {
            var c = new T { name = childName, displayName = ToDisplayName(childName), parent = this, device = device };
            children.Add(c);
            c.Build();
            return c;
        }

        internal virtual void Build() { }

        internal virtual void BeginFrame() { foreach (var c in children) c.BeginFrame(); }

        // Sets the control (press/release give 1/0; a move gives a float or a Vector2).
        internal abstract void Set(object value);

        internal virtual void ChildChanged(InputControl child) => parent?.ChildChanged(this);

        internal InputControl Find(string childName)
        {
            foreach (var c in children)
                if (string.Equals(c.name, childName, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        internal IEnumerable<InputControl> AllControls()
        {
            foreach (var c in children)
            {
                yield return c;
                foreach (var d in c.AllControls()) yield return d;
            }
        }

        // "leftShift" -> "Left Shift", "e" -> "E".
        internal static string ToDisplayName(string controlName)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < controlName.Length; i++)
            {
                char ch = controlName[i];
                if (i == 0) ch = char.ToUpperInvariant(ch);
                else if (char.IsUpper(ch)) sb.Append(' ');
                sb.Append(ch);
            }
            return sb.ToString();
        }

        public override string ToString() => path;
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        public abstract TValue ReadValue();
        public TValue value => ReadValue();
        public override object ReadValueAsObject() => ReadValue();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class AxisControl : InputControl<float>
    {
        internal float current, previous;
        internal bool resetsEachFrame;

        public override float ReadValue() => current;
        public override float EvaluateMagnitude() => Math.Abs(current);
        internal override bool changedThisFrame => current != previous;

        internal override void BeginFrame()
        {
            previous = current;
            if (resetsEachFrame) current = 0;
        }

        internal override void Set(object value)
        {
            current = Convert.ToSingle(value);
            parent?.ChildChanged(this);
        }
    }

    public class ButtonControl : AxisControl
    {
        public bool isPressed => current >= PressPoint;
        public bool wasPressedThisFrame => current >= PressPoint && previous < PressPoint;
        public bool wasReleasedThisFrame => current < PressPoint && previous >= PressPoint;
    }

    public class KeyControl : ButtonControl
    {
        public Key keyCode { get; internal set; }
    }

    public class Vector2Control : InputControl<Vector2>
    {
        public AxisControl x { get; private set; }
        public AxisControl y { get; private set; }

        internal override void Build()
        {
            x = Add<AxisControl>("x");
            y = Add<AxisControl>("y");
        }

        public override Vector2 ReadValue() => new Vector2(x.current, y.current);
        public override float EvaluateMagnitude() => ReadValue().magnitude;

        internal override void Set(object value)
        {
            var v = (Vector2)value;
            x.current = v.x;
            y.current = v.y;
            ChildChanged(x);
        }
    }

    // Mouse delta and scroll: what moved during this frame only.
    public class DeltaControl : Vector2Control
    {
        internal override void Build()
        {
            base.Build();
            x.resetsEachFrame = y.resetsEachFrame = true;
        }
    }

    // A stick: its direction buttons follow the axes.
    public class StickControl : Vector2Control
    {
        public ButtonControl up { get; private set; }
        public ButtonControl down { get; private set; }
        public ButtonControl left { get; private set; }
        public ButtonControl right { get; private set; }

        internal override void Build()
        {
            base.Build();
            up = Add<ButtonControl>("up");
            down = Add<ButtonControl>("down");
            left = Add<ButtonControl>("left");
            right = Add<ButtonControl>("right");
            // DpadControl derives from StickControl here, so a d-pad passes "is StickControl"
            // checks, whereas in Unity DpadControl and StickControl both derive directly from
            // Vector2Control.
            if (!(this is DpadControl)) up.synthetic = down.synthetic = left.synthetic = right.synthetic = true;
        }

        internal override void ChildChanged(InputControl child)
        {
            if (child == x || child == y)
            {
                up.current = Math.Max(y.current, 0);
                down.current = Math.Max(-y.current, 0);
                left.current = Math.Max(-x.current, 0);
                right.current = Math.Max(x.current, 0);
            }
            else
            {
                x.current = right.current - left.current;
                y.current = up.current - down.current;
            }
            base.ChildChanged(child);
        }
    }

    // A d-pad: four buttons, read together as a Vector2.
    public class DpadControl : StickControl
    {
    }
}
