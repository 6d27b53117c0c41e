/// <summary>Whether a player of a squad match plays or watches, or rides a boat.</summary>
public enum PlayerState
{
    Playing,
    Spectator,
    Boat
}
