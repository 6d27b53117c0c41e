using UnityEngine;

public static partial class InputHandler
{
    /// <summary>Where the mouse is on the screen.</summary>
    public static Vector3 MousePosition => Input.mousePosition;
}
