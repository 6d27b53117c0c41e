using UnityEngine;
using UnityEngine.InputSystem;

public partial class GamepadCursor
{
    /// <summary>Whether any gamepad is plugged in.</summary>
    public static bool IsAnyGamepadConnected => Gamepad.all.Count > 0;

    private Sprite ownCursorSprite;
    private bool showingCustomImage;

    /// <summary>
    /// Shows a custom image (a tool such as a broom) as the cursor at the given scale; null goes back to
    /// the cursor's own image at full size.
    /// </summary>
    public void ShowCustomImage(Sprite sprite, float scale)
    {
        if (!showingCustomImage)
            ownCursorSprite = cursorImage.sprite;

        showingCustomImage = sprite != null;
        cursorImage.sprite = showingCustomImage ? sprite : ownCursorSprite;
        cursorRect.localScale = Vector3.one * (showingCustomImage ? scale : 1f);
    }

    /// <summary>The panel starts getting the gamepad's callbacks (through the cursor manager).</summary>
    public static void AddGamepadCursorListener(IGamepadCursor panel) => GamepadCursorManager.Instance.RegisterGamepadInterface(panel);

    /// <summary>The panel stops getting the gamepad's callbacks.</summary>
    public static void RemoveGamepadCursorListener(IGamepadCursor panel) => GamepadCursorManager.Instance.UnregisterGamepadInterface(panel);
}
