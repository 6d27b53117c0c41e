using UnityEngine;

/// <summary>The cursor held on a point, as the panels keep it on an item the gamepad carries.</summary>
public partial class GamepadCursor
{
    /// <summary>Same as Instance, as the older panels write it.</summary>
    public static GamepadCursor _instance => Instance;

    /// <summary>Puts the cursor at the local position (in its parent's space), moved by the offset.</summary>
    public void ClampCursor(Vector2 localPosition, Vector2 offset)
    {
        if (cursorRect == null) return;
        cursorRect.localPosition = new Vector3(localPosition.x + offset.x, localPosition.y + offset.y, cursorRect.localPosition.z);
    }
}
