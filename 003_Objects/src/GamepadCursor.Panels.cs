using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

/// <summary>
/// The calls the task panels make on their gamepad cursor: shown for a panel that opens, placed
/// where the panel asks, and switched off.
/// </summary>
public partial class GamepadCursor
{
    /// <summary>The panel's cursor, placed at a position and shown; none when the panel holds none.</summary>
    public static GamepadCursor Spawn(Vector3 position, string cursorName, int cursorID, TaskPanel owner)
    {
        GamepadCursor cursor = owner.GetComponentInChildren<GamepadCursor>(true);
        if (cursor == null) return null;
        cursor.gameObject.SetActive(true);
        cursor.SetPosition(position);
        return cursor;
    }

    /// <summary>Switches off the panel's cursor: it neither shows nor moves.</summary>
    public static void Disable(TaskPanel owner)
    {
        GamepadCursor cursor = owner.GetComponentInChildren<GamepadCursor>(true);
        if (cursor == null) return;
        cursor.SetCanMoveCursor(false);
        cursor.SetShowCursor(false);
    }

    /// <summary>A panel opened: the cursor shows and moves for it.</summary>
    public void OnPanelOpened(TaskPanel panel)
    {
        SetShowCursor(true);
        SetCanMoveCursor(true);
    }

    /// <summary>The panel closed: the cursor hides and stops.</summary>
    public void OnPanelClosed()
    {
        SetCanMoveCursor(false);
        SetShowCursor(false);
    }
}
