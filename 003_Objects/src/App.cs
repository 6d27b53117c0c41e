using UnityEngine;

/// <summary>
/// The running app's shared state.
/// </summary>
public static partial class App
{
    /// <summary>The local player's direction buttons (arrows or WASD), each axis -1, 0 or 1.</summary>
    public static Vector2 LocalInputButtons => new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
}
