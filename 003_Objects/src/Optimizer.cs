using UnityEngine;

/// <summary>
/// Tells whether the game is out of view, so hidden UI can skip its per-frame work.
/// </summary>
public static class Optimizer
{
    public static bool IsInvisible() => !Application.isFocused;
}
