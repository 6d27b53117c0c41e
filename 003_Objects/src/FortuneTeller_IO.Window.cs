using UnityEngine;

/// <summary>
/// The fortune teller's wipe spacing for the mouse, its gamepad state (whether a gamepad drives the
/// cloth, the cursor it took, the player's input axes), and the game window's size.
/// </summary>
public partial class FortuneTeller_IO
{
    // The 16:9 shape the game's window keeps.
    private const float WINDOW_ASPECT = 16f / 9f;

    [SerializeField, Tooltip("A mouse wipe nearer than this to the last one on a stain waits delayToWipeAgain")]
    private float distanceToWipeAgain;

    [SerializeField, Tooltip("The number of the player's cursor input axes (\"Cursor Horizontal1\"...)")]
    private int playerID = 1;

    private bool gamepadConnected;
    private GameObject gamepadCursorObj;

    private static bool IsFullscreen() => Screen.fullScreen;

    /// <summary>The game's width in a window: the screen's width, or less to keep 16:9.</summary>
    private static int CalculateWidth() => Mathf.RoundToInt(Mathf.Min(Screen.width, Screen.height * WINDOW_ASPECT));

    /// <summary>The game's height in a window: the screen's height, or less to keep 16:9.</summary>
    private static int CalculateHeight() => Mathf.RoundToInt(Mathf.Min(Screen.height, Screen.width / WINDOW_ASPECT));
}
