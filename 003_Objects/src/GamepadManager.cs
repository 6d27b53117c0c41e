using UnityEngine.InputSystem;

/// <summary>
/// The gamepad's listeners: the panels told when a gamepad comes and goes (through the cursor
/// manager), and the one listener that takes the gamepad's input now.
/// </summary>
public partial class GamepadManager : UnityEngine.MonoBehaviour
{
    /// <summary>The listener that takes the gamepad's input now; none when it was taken away.</summary>
    public static object CurrentGamepadListener { get; private set; }

    /// <summary>Whether a gamepad is plugged in.</summary>
    public static bool HasGamepadConnected() => Gamepad.current != null;

    /// <summary>The panel is told when a gamepad comes and goes.</summary>
    public static void AddGamepadListener(GamepadCursor.IGamepadCursor listener) => GamepadCursor.AddGamepadCursorListener(listener);

    /// <summary>The panel is no longer told of the gamepad.</summary>
    public static void RemoveGamepadListener(GamepadCursor.IGamepadCursor listener) => GamepadCursor.RemoveGamepadCursorListener(listener);

    /// <summary>The listener takes the gamepad's input.</summary>
    public static void SetCurrentGamepadListener(object listener) => CurrentGamepadListener = listener;

    /// <summary>No listener takes the gamepad's input.</summary>
    public static void RemoveCurrentGamepadListener() => CurrentGamepadListener = null;
}
