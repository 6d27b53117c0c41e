using UnityEngine.InputSystem;

/// <summary>The gamepad's buttons a task panel reads besides its cursor.</summary>
public class GamepadControls
{
    /// <summary>The flyout button (the gamepad's north button) was pressed this frame.</summary>
    public bool ReturnFlyoutInput() => Gamepad.current != null && Gamepad.current.buttonNorth.wasPressedThisFrame;
}
