using System;
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Coroutine helpers shared by the UI scripts.
/// </summary>
public static partial class Helpers {

    public static readonly WaitForSeconds WaitForHalfSeconds = new WaitForSeconds(0.5f);

    public static IEnumerator DelayedActionByFrame(Action action, int frames) {
        for (var i = 0; i < frames; i++) yield return null;
        action?.Invoke();
    }

    public static IEnumerator SetTimeout(Action action, float seconds) {
        yield return new WaitForSeconds(seconds);
        action?.Invoke();
    }

    /// <summary>
    /// Waits a frame so the new PlayerInput has its actions, makes the named map current with the given action
    /// on, and tells whether the map is now in use.
    /// </summary>
    public static IEnumerator SwitchActionMap(PlayerInput playerInput, string mapName, InputAction action, Action<bool> onSwitched) {
        yield return null;
        var map = playerInput != null && playerInput.actions != null ? playerInput.actions.FindActionMap(mapName) : null;
        if (map != null) {
            playerInput.currentActionMap = map;
            action?.Enable();
        }
        onSwitched?.Invoke(map != null);
    }
}
