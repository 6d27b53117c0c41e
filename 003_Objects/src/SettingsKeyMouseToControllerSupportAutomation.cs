using UnityEngine.InputSystem;

/// <summary>Follows which kind of input the player uses, so the menus switch between mouse and gamepad support.</summary>
public class SettingsKeyMouseToControllerSupportAutomation : Singleton<SettingsKeyMouseToControllerSupportAutomation>
{
    public const int KeyboardMouse = 0;
    public const int GamePad = 1;

    /// <summary>The input in use: GamePad while a gamepad is plugged in, else KeyboardMouse.</summary>
    public int Input => Gamepad.current != null ? GamePad : KeyboardMouse;
}
