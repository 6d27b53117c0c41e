using UnityEngine;

/// <summary>Pointer helpers of the task panels.</summary>
public static class TaskUtils
{
    /// <summary>
    /// The pointer's point on the canvas (in its world): the gamepad cursor's when the gamepad
    /// drives one, the mouse's otherwise.
    /// </summary>
    public static Vector2 GetCanvasMousePosition(Canvas canvas)
    {
        if (GamepadCursorOverlay.IsActive) return GamepadCursorLogic.GetCursorWorldPosition();

        Vector2 screen = Input.mousePosition;
        if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay) return screen;
        Camera camera = canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
        return camera != null ? (Vector2)camera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, canvas.planeDistance)) : screen;
    }
}
