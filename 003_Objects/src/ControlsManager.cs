using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The player's controls: the input handler, and whether the mouse or a gamepad was used last.
/// </summary>
public class ControlsManager : Singleton<ControlsManager>
{
    public ExpeditionInputHandler InputHandler = new ExpeditionInputHandler();

    private void Update()
    {
        if (Mouse.current != null && (Mouse.current.delta.ReadValue() != Vector2.zero || Mouse.current.leftButton.wasPressedThisFrame))
            InputHandler.CurrentUnit.usingMouse = true;
        var pad = Gamepad.current;
        if (pad != null && (pad.buttonSouth.wasPressedThisFrame || pad.buttonEast.wasPressedThisFrame || pad.leftStick.ReadValue() != Vector2.zero))
            InputHandler.CurrentUnit.usingMouse = false;
    }
}
