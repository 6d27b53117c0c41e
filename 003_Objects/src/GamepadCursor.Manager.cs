using UnityEngine;
using UnityEngine.InputSystem;

public partial class GamepadCursor
{
    /// <summary>Whether any gamepad is plugged in.</summary>
    public static bool IsAnyGamepadConnected => Gamepad.all.Count > 0;

    /// <summary>How the cursor follows input: moved by the stick (relative) or placed at the pointer (absolute).</summary>
    public enum CursorMovementMode
    {
        InputRelative,
        InputAbsolute
    }

    /// <summary>How this cursor follows input.</summary>
    public CursorMovementMode movementMode = CursorMovementMode.InputRelative;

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

    /// <summary>Whether the cursor is steered by touch (on a mobile device).</summary>
    public bool useTouchControls => Application.isMobilePlatform;

    /// <summary>Switches the cursor on for the panel's frame, in the frame's canvas.</summary>
    public void EnableCursor(RectTransform frame) => EnableMouse(frame, frame.GetComponentInParent<Canvas>());

    private const string TriggerOrbKey = "TriggerOrbPreference";

    /// <summary>
    /// The player's preference for aiming with the gamepad cursor (0 to 100): above 10 the aim follows the cursor.
    /// </summary>
    public static float StaticTriggerOrbPreference
    {
        get => PlayerPrefs.GetFloat(TriggerOrbKey, 50f);
        set => PlayerPrefs.SetFloat(TriggerOrbKey, value);
    }
}
