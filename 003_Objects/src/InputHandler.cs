using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The player's input as the panels read it: the UI actions and the mouse button.
/// </summary>
public static partial class InputHandler
{
    /// <summary>The game's input actions.</summary>
    public static InputControls Controls { get; } = new InputControls();

    /// <summary>Whether the left mouse button is held.</summary>
    public static bool mouseButtonPressed => Input.GetMouseButton(0);
}

/// <summary>The game's input actions, by map.</summary>
public class InputControls
{
    public UIActions UI { get; } = new UIActions();

    public class UIActions
    {
        /// <summary>The left stick, with the arrows and WASD as a stick.</summary>
        public InputAction LeftStick { get; }

        public UIActions()
        {
            LeftStick = new InputAction("LeftStick", binding: "<Gamepad>/leftStick");
            LeftStick.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow").With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/downArrow").With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/leftArrow").With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/rightArrow").With("Right", "<Keyboard>/d");
            LeftStick.Enable();
        }
    }
}
