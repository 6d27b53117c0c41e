using UnityEngine;

/// <summary>The player's pointer, whether they touch the screen or use the mouse.</summary>
public partial class GameInput
{
    /// <summary>The first touch's position while the screen is touched, the mouse's otherwise.</summary>
    public static Vector3 GetTouchPosition() =>
        Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
}
