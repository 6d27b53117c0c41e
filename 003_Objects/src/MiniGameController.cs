using System;
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Runs a minigame's gamepad and mistakes: it watches the gamepad each frame (raising connected,
/// disconnected, and an update each frame one is connected) and counts the player's mistakes.
/// </summary>
public class MiniGameController : MonoBehaviour
{
    private static bool wasConnected;

    public static event Action GamepadConnected;
    public static event Action<bool> GamepadDisconnected;
    public static event Action GamepadUpdate;

    /// <summary>Raised with the mistake count each time the player makes a mistake.</summary>
    public event Action<int> OnMistake;

    public int Mistakes { get; private set; }

    /// <summary>After a frame, forgets the gamepad, so a panel that re-armed its connect hears it again.</summary>
    public static IEnumerator c_GamepadFix()
    {
        yield return null;
        wasConnected = false;
    }

    /// <summary>The player made a mistake.</summary>
    public void IterateMistakes()
    {
        Mistakes++;
        OnMistake?.Invoke(Mistakes);
    }

    private void Update()
    {
        bool connected = Gamepad.current != null;
        if (connected && !wasConnected) GamepadConnected?.Invoke();
        else if (!connected && wasConnected) GamepadDisconnected?.Invoke(false);
        wasConnected = connected;
        if (connected) GamepadUpdate?.Invoke();
    }
}
