using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

/// <summary>
/// The cursor as a painting panel steers it: the panel it works for, the panel it moves over (the same one), and
/// where it is on screen as a share of the screen's size.
/// </summary>
public partial class GamepadCursor
{
    /// <summary>The panel the cursor works for now; null when none.</summary>
    public TaskPanel referencePanel { get; private set; }

    /// <summary>The cursor's place on screen, 0 to 1 across and up.</summary>
    public Vector2 selectedScreenPosition =>
        new Vector2(CursorPosition.x / Mathf.Max(1, Screen.width), CursorPosition.y / Mathf.Max(1, Screen.height));

    /// <summary>The cursor works for the panel: it shows over it.</summary>
    public void SetReference(TaskPanel panel)
    {
        referencePanel = panel;
        SetShowCursor(true);
    }

    /// <summary>The panel lets the cursor move over it.</summary>
    public void SetMoveable(TaskPanel panel)
    {
        referencePanel = panel;
        SetCanMoveCursor(true);
    }
}
