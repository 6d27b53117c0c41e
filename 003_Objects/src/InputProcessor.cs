using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>How the player is giving input now: gamepad, touch, or mouse and keyboard.</summary>
public static class InputProcessor
{
    public enum InputMode
    {
        MouseKeyboard,
        Gamepad,
        Touch
    }

    /// <summary>A gamepad while one is plugged in, touch on a mobile device, else mouse and keyboard.</summary>
    public static InputMode CurrentMode =>
        Gamepad.current != null ? InputMode.Gamepad : Application.isMobilePlatform ? InputMode.Touch : InputMode.MouseKeyboard;
}
