using UnityEngine;
using UnityEngine.UI;

/// <summary>Tells whether a cursor's point is over a button.</summary>
public class CursorHelper
{
    /// <summary>The one instance.</summary>
    public static CursorHelper Instance { get; } = new CursorHelper();

    /// <summary>
    /// Whether the point is over the button (a screen point when screenPoint is set, else a world
    /// point); a button that is missing or hidden is never hovered.
    /// </summary>
    public bool CheckButtonHover(Vector3 point, bool screenPoint, Button button)
    {
        if (button == null || !button.isActiveAndEnabled) return false;
        var rect = (RectTransform)button.transform;
        if (screenPoint) return RectTransformUtility.RectangleContainsScreenPoint(rect, point, null);
        Vector3 local = rect.InverseTransformPoint(point);
        return rect.rect.Contains(local);
    }
}
