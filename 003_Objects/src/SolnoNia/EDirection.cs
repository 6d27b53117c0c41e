namespace SolnoNia;

/// <summary>
/// The values run clockwise, so (d + 2) % 4 gives the opposite direction; for example Up 1 gives
/// Down 3.
/// </summary>
public enum EDirection
{
    Left,
    Up,
    Right,
    Down
}
