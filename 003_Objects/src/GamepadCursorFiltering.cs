using UnityEngine;

/// <summary>
/// Filters the gamepad cursor on a canvas: the last place it was put, forgotten on a reset, and
/// a place that overrides where the cursor is.
/// </summary>
public class GamepadCursorFiltering : MonoBehaviour
{
    public Vector2? LastPosition { get; private set; }

    public void ResetLastPos() => LastPosition = null;

    /// <summary>The cursor goes to the place (in this canvas's space).</summary>
    public void OverridePosition(Vector2 position)
    {
        LastPosition = position;
        GamepadCursor cursor = GamepadCursor.Get();
        if (cursor != null)
            cursor.MoveCursorTo(position, transform as RectTransform);
    }
}
