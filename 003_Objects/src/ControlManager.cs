using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The input state the skull and candle panels read: the device played with last, the right stick,
/// the pointer (the gamepad cursor when one is live, the mouse otherwise), and the angle of the
/// pointer around a rect on screen.
/// </summary>
public class ControlManager
{
    /// <summary>The pointer's screen position.</summary>
    public class PointerInfo
    {
        public Vector2 position => MousePosition.position;
    }

    /// <summary>The one instance.</summary>
    public static ControlManager Instance { get; } = new ControlManager();

    /// <summary>The pointer.</summary>
    public PointerInfo Pointer { get; } = new PointerInfo();

    /// <summary>The device played with last.</summary>
    public InputDevice lastInputDevice => InputDeviceManager.DeviceType;

    /// <summary>The right stick of the gamepad (zero without one).</summary>
    public Vector2 RightStickFromGamepad => Gamepad.current != null ? Gamepad.current.rightStick.ReadValue() : Vector2.zero;

    /// <summary>The rect's place on screen.</summary>
    public Rect RectTransformToScreenSpace(RectTransform rectTransform)
    {
        var corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        Canvas canvas = rectTransform.GetComponentInParent<Canvas>();
        Camera camera = canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
        Vector2 min = RectTransformUtility.WorldToScreenPoint(camera, corners[0]);
        Vector2 max = RectTransformUtility.WorldToScreenPoint(camera, corners[2]);
        return Rect.MinMaxRect(Mathf.Min(min.x, max.x), Mathf.Min(min.y, max.y), Mathf.Max(min.x, max.x), Mathf.Max(min.y, max.y));
    }

    /// <summary>The angle in degrees (counter-clockwise from the right) of the point around the rect's centre.</summary>
    public float CalcRotAngle(Rect screenRect, Vector2 point)
    {
        Vector2 direction = point - screenRect.center;
        return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
    }
}

/// <summary>The pointer's screen position: the live gamepad cursor's, or the mouse's.</summary>
public static class MousePosition
{
    public static Vector2 position
    {
        get
        {
            GamepadCursor cursor = GamepadCursor.Instance;
            return cursor != null && cursor.isOnGamepad ? cursor.CursorPosition : (Vector2)Input.mousePosition;
        }
    }
}
