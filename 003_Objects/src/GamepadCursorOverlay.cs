using UnityEngine;

/// <summary>The gamepad cursor drawn over the panels: whether it is in use, and its pickup look.</summary>
public static class GamepadCursorOverlay
{
    /// <summary>Whether a gamepad cursor is live and the gamepad drives it.</summary>
    public static bool IsActive => GamepadCursor.Instance != null && GamepadCursor.Instance.isOnGamepad;

    /// <summary>The cursor shows (or stops showing) that what it is over can be picked up.</summary>
    public static void SetPickup(bool canPickUp)
    {
        GamepadCursor cursor = GamepadCursor.Instance;
        if (cursor != null) cursor.SetState(canPickUp, false, false, canPickUp);
    }
}

/// <summary>Where the gamepad cursor points.</summary>
public static class GamepadCursorLogic
{
    /// <summary>
    /// The cursor's point in the world of its canvas (the screen point for an overlay canvas);
    /// the middle of the screen when no cursor is live.
    /// </summary>
    public static Vector2 GetCursorWorldPosition()
    {
        GamepadCursor cursor = GamepadCursor.Instance;
        Vector2 screen = cursor != null ? cursor.CursorPosition : new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        Canvas canvas = cursor != null ? cursor.currCanvas : null;
        if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay) return screen;
        Camera camera = GamepadCursor.FindCamFromOverlay(canvas);
        return camera != null ? (Vector2)camera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, canvas.planeDistance)) : screen;
    }
}
