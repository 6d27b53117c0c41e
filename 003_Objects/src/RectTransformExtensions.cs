using UnityEngine;

/// <summary>Helpers for UI rects.</summary>
public static class RectTransformExtensions
{
    /// <summary>The anchored position between from and to at t (0 to 1).</summary>
    public static Vector2 InterpolateAnchPos(RectTransform rect, Vector2 from, Vector2 to, float t) => Vector2.Lerp(from, to, t);

    /// <summary>Whether the rects overlap on screen (their world corners' boxes).</summary>
    public static bool CheckComponentIntersectionWithUI(RectTransform a, RectTransform b)
    {
        if (a == null || b == null)
            return false;

        return WorldRect(a).Overlaps(WorldRect(b));
    }

    private static Rect WorldRect(RectTransform rect)
    {
        Vector3[] corners = new Vector3[4];
        rect.GetWorldCorners(corners);
        return Rect.MinMaxRect(corners[0].x, corners[0].y, corners[2].x, corners[2].y);
    }

    public static void SetAnchoredPosition(this RectTransform rect, Vector2 position) => rect.anchoredPosition = position;

    public static void SetSizeDelta(this RectTransform rect, Vector2 size) => rect.sizeDelta = size;

    /// <summary>Sets the rect's width and height, keeping its anchors.</summary>
    public static void SetSize(this RectTransform rect, Vector2 size)
    {
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
    }
}
