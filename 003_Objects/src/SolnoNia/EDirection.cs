namespace SolnoNia;

/// <summary>
/// The values run clockwise, so (d + 2) % 4 gives the opposite direction; for example Up 1 gives
/// Down 3.
/// </summary>
public enum EDirection
{
    /// <summary>No direction (standing still); -1 so the four directions keep 0 to 3.</summary>
    None = -1,
    Left,
    Up,
    Right,
    Down
}
