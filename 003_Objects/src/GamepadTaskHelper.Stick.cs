using UnityEngine;

public partial class GamepadTaskHelper
{
    /// <summary>Where the first gamepad's left stick points.</summary>
    public Vector2 leftStickMovement => GetDirectionPlayer1();

    /// <summary>How far the first gamepad's left stick is pushed up (down below 0).</summary>
    public float verticalMovement => GetDirectionPlayer1().y;
}
