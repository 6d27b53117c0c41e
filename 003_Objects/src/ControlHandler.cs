using UnityEngine;

/// <summary>Where the player points, whatever the device.</summary>
public static class ControlHandler
{
    /// <summary>The pointer in screen space: the live gamepad cursor, else the mouse.</summary>
    public static Vector3 GetMousePos()
    {
        GamepadCursor cursor = GamepadCursorManager.Instance.GetCursor();
        return cursor != null ? cursor.CurrentPosition() : Input.mousePosition;
    }
}
