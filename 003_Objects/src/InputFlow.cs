/*
 * Reads the current gamepad's face buttons by position through Unity's Input System; Button maps
 * the enum to a control, and both queries read false when no gamepad is connected.
 */
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

/// <summary>The gamepad's face buttons, by their place.</summary>
public enum GamepadButton
{
    ButtonNorth,
    ButtonSouth,
    ButtonEast,
    ButtonWest
}

/// <summary>The current gamepad's buttons, read by the panels.</summary>
public static class InputFlow
{
    /// <summary>
    /// isPressed is the held state; the Down variant below is true only in the frame the press
    /// began.
    /// </summary>
    public static bool GetGamepadButton(GamepadButton button) => Button(button)?.isPressed ?? false;

    public static bool GetGamepadButtonDown(GamepadButton button) => Button(button)?.wasPressedThisFrame ?? false;

    private static ButtonControl Button(GamepadButton button)
    {
        Gamepad gamepad = Gamepad.current;
        if (gamepad == null) return null;
        switch (button)
        {
            case GamepadButton.ButtonNorth: return gamepad.buttonNorth;
            case GamepadButton.ButtonSouth: return gamepad.buttonSouth;
            case GamepadButton.ButtonEast: return gamepad.buttonEast;
            // ButtonWest falls to default, so any value outside the four names also reads the west
            // button.
            default: return gamepad.buttonWest;
        }
    }
}
