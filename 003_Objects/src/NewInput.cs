/*
 * Maps the game's gameplay button names to the current gamepad's Input System controls and reports
 * whether the mapped control went down this frame.
 */
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

/// <summary>The gamepad's gameplay buttons: whether one was pressed this frame.</summary>
public static class NewInput
{
    public enum Gameplay
    {
        A,
        Y,
        RTab,
        RTrigger
    }

    public static bool GetButtonDown(Gameplay button)
    {
        Gamepad gamepad = Gamepad.current;
        // Without a gamepad, every button reads as not pressed.
        if (gamepad == null) return false;
        // Any value not listed, RTrigger included, falls to the right trigger.
        ButtonControl control = button switch
        {
            Gameplay.A => gamepad.buttonSouth,
            Gameplay.Y => gamepad.buttonNorth,
            Gameplay.RTab => gamepad.rightShoulder,
            _ => gamepad.rightTrigger
        };
        // True only on the frame of the press, not while the button is held.
        return control.wasPressedThisFrame;
    }
}
