using UnityEngine;

/// <summary>
/// Small helpers the UI buttons lay themselves out with.
/// </summary>
public static class UIButtonExtensions
{
    public static int ReturnOneIfTrue(this bool value) => value ? 1 : 0;

    public static Vector2 GetSize(this RectTransform rectTransform) => rectTransform.rect.size;
}
