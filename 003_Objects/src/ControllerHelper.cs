using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Whether the player plays with a controller, and the cursor moves the controller makes: each
/// push of the d-pad or the left stick in a direction is raised once as OnMoveCursor.
/// </summary>
public static class ControllerHelper
{
    private const float MoveThreshold = 0.5f;

    private static readonly InputAction dpad = new InputAction("MoveCursorDPad", InputActionType.Value, "<Gamepad>/dpad");
    private static readonly InputAction leftStick = new InputAction("MoveCursorStick", InputActionType.Value, "<Gamepad>/leftStick");
    private static Action<GamepadDirection> onMoveCursor;
    private static GamepadDirection held;

    /// <summary>True while the player plays with a gamepad.</summary>
    public static bool IsUsingGamepad => TextChatInput.IsUsingGamepad;

    public static bool IsUsingController => IsUsingGamepad;

    /// <summary>Raised with the direction the controller moves the cursor in; listening starts with the first listener.</summary>
    public static event Action<GamepadDirection> OnMoveCursor
    {
        add
        {
            if (onMoveCursor == null)
                Listen();
            onMoveCursor += value;
        }
        remove => onMoveCursor -= value;
    }

    private static void Listen()
    {
        dpad.performed -= Moved;
        dpad.performed += Moved;
        dpad.canceled -= Released;
        dpad.canceled += Released;
        leftStick.performed -= Moved;
        leftStick.performed += Moved;
        leftStick.canceled -= Released;
        leftStick.canceled += Released;
        dpad.Enable();
        leftStick.Enable();
    }

    /// <summary>The direction a push points in, or NONE below the threshold.</summary>
    public static GamepadDirection ToDirection(Vector2 value)
    {
        if (value.magnitude < MoveThreshold)
            return GamepadDirection.NONE;
        if (Mathf.Abs(value.x) >= Mathf.Abs(value.y))
            return value.x > 0 ? GamepadDirection.RIGHT : GamepadDirection.LEFT;
        return value.y > 0 ? GamepadDirection.UP : GamepadDirection.DOWN;
    }

    // A push counts once, when it starts pointing in a new direction.
    private static void Moved(InputAction.CallbackContext context)
    {
        GamepadDirection direction = ToDirection(context.ReadValue<Vector2>());
        if (direction == held)
            return;
        held = direction;
        if (direction != GamepadDirection.NONE)
            onMoveCursor?.Invoke(direction);
    }

    private static void Released(InputAction.CallbackContext context) => held = GamepadDirection.NONE;
}
