using UnityEngine;
using UnityEngine.UI;

/// <summary>The game's overlay UI: its canvas scaler and its drawing order.</summary>
public static class CustomUI
{
    private static CanvasScaler scaler;

    /// <summary>The overlay panel's canvas scaler (the scene's first one).</summary>
    public static CanvasScaler panelCanvasScaler => scaler != null ? scaler : scaler = Object.FindObjectOfType<CanvasScaler>();

    /// <summary>The overlay draws at the order (a negative order puts it behind its usual layer).</summary>
    public static void SetOverlayOrder(int order)
    {
        Canvas canvas = panelCanvasScaler != null ? panelCanvasScaler.GetComponent<Canvas>() : null;
        if (canvas == null) return;
        canvas.overrideSorting = true;
        canvas.sortingOrder = order;
    }
}
