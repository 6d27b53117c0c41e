using UnityEngine;

/// <summary>The board's bounce wall: where it stands (its x is the board's half width).</summary>
public partial class BoardManager
{
    [SerializeField] private Vector2 bounceWallPosition = Vector2.one;

    /// <summary>Where the scene's board has its bounce wall (1, 1 without a board).</summary>
    public static Vector2 BounceWallPosition => instance != null ? instance.bounceWallPosition : Vector2.one;
}
