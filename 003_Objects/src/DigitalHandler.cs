using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The kind of device that drives the game: keyboard and mouse, a gamepad, or a touch screen.
/// </summary>
public static class DigitalHandler
{
    public const int KEYBOARD = 0;
    public const int GAMEPAD = 1;
    public const int TOUCH = 2;

    public static int lastControlledByDevice =>
        Gamepad.current != null ? GAMEPAD : Application.isMobilePlatform ? TOUCH : KEYBOARD;
}
