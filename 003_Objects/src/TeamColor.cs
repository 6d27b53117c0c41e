/// <summary>The colour a team plays under; a lobby member's team is one of these names.</summary>
public enum TeamColor
{
    Red,
    Blue,
    Green,
    Yellow,
    Orange,
    Purple,
    Pink,
    Cyan,
    White,
    Black
}
