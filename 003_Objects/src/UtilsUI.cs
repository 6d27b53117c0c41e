using UnityEngine;

/// <summary>Sizes of UI rects in the units of their canvas.</summary>
public static class UtilsUI
{
    /// <summary>The rect's size in its canvas's units (its own rect, scaled by its scale).</summary>
    public static Vector2 GetCanvasSize(RectTransform rect)
    {
        if (rect == null) return Vector2.zero;
        Vector2 size = rect.rect.size;
        Vector3 scale = rect.localScale;
        return new Vector2(size.x * scale.x, size.y * scale.y);
    }
}

/// <summary>Sets one side of a UI rect: its width or height, or its anchored x or y.</summary>
public static class RectTransformSizeExtensions
{
    /// <summary>The rect's width becomes the value (its size against its anchors follows).</summary>
    public static void SetWidth(this RectTransform rect, float width)
    {
        Vector2 anchorSpan = rect.anchorMax - rect.anchorMin;
        Vector2 parentSize = rect.parent is RectTransform parent ? parent.rect.size : Vector2.zero;
        rect.sizeDelta = new Vector2(width - parentSize.x * anchorSpan.x, rect.sizeDelta.y);
    }

    /// <summary>The rect's height becomes the value (its size against its anchors follows).</summary>
    public static void SetHeight(this RectTransform rect, float height)
    {
        Vector2 anchorSpan = rect.anchorMax - rect.anchorMin;
        Vector2 parentSize = rect.parent is RectTransform parent ? parent.rect.size : Vector2.zero;
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, height - parentSize.y * anchorSpan.y);
    }

    public static void SetPosX(this RectTransform rect, float x) => rect.anchoredPosition = new Vector2(x, rect.anchoredPosition.y);

    public static void SetPosY(this RectTransform rect, float y) => rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, y);

    public static void SetAnchoredPositionY(this RectTransform rect, float y) => rect.SetPosY(y);

    /// <summary>The rect glides up by the distance over the duration.</summary>
    public static DG.Tweening.Tweener MoveUp(this RectTransform rect, float distance, float duration) =>
        DG.Tweening.ShortcutExtensions.DOAnchorPosY(rect, rect.anchoredPosition.y + distance, duration);
}

/// <summary>Rects read as other values.</summary>
public static class RectExtensions
{
    /// <summary>The rect's x, y, width and height as a colour's red, green, blue and alpha.</summary>
    public static Color ToColor(this Rect rect) => new Color(rect.x, rect.y, rect.width, rect.height);
}
