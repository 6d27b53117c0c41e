using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Keeps a panel's frame on screen: the frame shrinks until it fits the canvas with the padding
/// kept free on every side.
/// </summary>
public abstract partial class TaskPanel
{
    /// <summary>
    /// Scales the frame down (never up) so it fits its root canvas, keeping horizontalPadding per
    /// cent of the width free on the left and on the right, and verticalPadding per cent of the
    /// height free above and below.
    /// </summary>
    protected void ProcessUIScaling(RectTransform frame, float horizontalPadding, float verticalPadding)
    {
        if (frame == null) return;

        Canvas parentCanvas = frame.GetComponentInParent<Canvas>();
        if (parentCanvas == null) return;
        var canvasRect = parentCanvas.rootCanvas.transform as RectTransform;
        if (canvasRect == null) return;

        Vector2 frameSize = frame.rect.size;
        if (frameSize.x <= 0f || frameSize.y <= 0f) return;

        Vector2 canvasSize = canvasRect.rect.size;
        float freeWidth = canvasSize.x * (1f - 2f * horizontalPadding / 100f);
        float freeHeight = canvasSize.y * (1f - 2f * verticalPadding / 100f);

        float scale = Mathf.Min(1f, freeWidth / frameSize.x, freeHeight / frameSize.y);
        if (scale <= 0f) return;
        frame.localScale = new Vector3(scale, scale, 1f);
    }
}
