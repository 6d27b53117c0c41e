using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The gamepads' cursors on the panels: which device each slot is, and where its cursor is.
/// </summary>
public class GamepadCursorCanvas : Singleton<GamepadCursorCanvas>
{
    /// <summary>The device id of the gamepad in the slot; -1 when none is plugged in there.</summary>
    public int GetGamepadDeviceId(int index) => index >= 0 && index < Gamepad.all.Count ? Gamepad.all[index].deviceId : -1;

    /// <summary>Where (screen) the slot's cursor is: the panel cursor's place, or the pointer's.</summary>
    public Vector2 GetCursorPosition(int index)
    {
        GamepadCursor cursor = GamepadCursorManager.Instance.GetCursor();
        return cursor != null ? (Vector2)cursor.CurrentPosition() : (Vector2)Input.mousePosition;
    }
}
