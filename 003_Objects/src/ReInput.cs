using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>The player's input as the panels read it: the scene's player input (its actions).</summary>
public static class ReInput
{
    private static PlayerInput found;

    /// <summary>The scene's player input; none when the scene has none.</summary>
    public static PlayerInput playerInput => found != null ? found : found = Object.FindObjectOfType<PlayerInput>();
}
