using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image helpers the panels call.
/// </summary>
public static class ImageExtensions
{
    /// <summary>Shows the sprite when there is one; a missing sprite keeps the picture already shown.</summary>
    public static void SetSpriteSafe(this Image image, Sprite sprite)
    {
        if (image != null && sprite != null)
            image.sprite = sprite;
    }
}
