using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small readings of texts and scroll views.
/// </summary>
public static class UIValueExtensions
{
    /// <summary>The text's whole number; 0 when it is not one.</summary>
    public static int ToInteger(this string text) => int.TryParse(text, out int value) ? value : 0;

    /// <summary>How far the content sticks out of the view (content size less view size).</summary>
    public static Vector2 GetContentOffset(this ScrollRect scrollRect)
    {
        RectTransform view = scrollRect.viewport != null ? scrollRect.viewport : (RectTransform)scrollRect.transform;
        return scrollRect.content.rect.size - view.rect.size;
    }
}
