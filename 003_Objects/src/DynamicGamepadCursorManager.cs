using UnityEngine;

/// <summary>
/// Swaps the gamepad cursor's image for a named one (such as a closed hand while dragging) and
/// back; the image is the sprite of that name in the resources.
/// </summary>
public static class DynamicGamepadCursorManager
{
    private static string pointerOverride;

    public static void SetPointerImageOverride(string imageName)
    {
        pointerOverride = imageName;
        UpdatePointerImage();
    }

    public static void RemovePointerImageOverride() => pointerOverride = null;

    /// <summary>Shows the override image on the cursor, or the cursor's own image when there is none.</summary>
    public static void UpdatePointerImage()
    {
        GamepadCursor cursor = GamepadCursorManager.HasInstance ? GamepadCursorManager.Instance.GetCursor() : null;
        if (cursor == null) return;
        Sprite sprite = pointerOverride != null ? Resources.Load<Sprite>(pointerOverride) : null;
        cursor.ShowCustomImage(sprite, 1f);
    }
}
