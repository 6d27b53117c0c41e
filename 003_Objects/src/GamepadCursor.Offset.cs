using UnityEngine;

/// <summary>The cursor as the physics panels steer it: the offset of its tip, moved to a point, tracking a panel in an overlay.</summary>
public partial class GamepadCursor
{
    /// <summary>From the cursor's place to the point it holds an item by.</summary>
    public Vector2 cursorOffset;

    /// <summary>The cursor goes to the position (on screen).</summary>
    public void MoveCursorTo(Vector3 position) => SetPosition(position);

    /// <summary>The cursor tracks a panel at this screen point, moving in the overlay's canvas and rect.</summary>
    public void SetPanelTracker(Vector3 screenPoint, Transform overlay)
    {
        SetPanelTracker(overlay != null ? overlay.gameObject : null, trackedPanelType);
        SetPanelTracker(screenPoint, trackedPanelType);
    }
}
