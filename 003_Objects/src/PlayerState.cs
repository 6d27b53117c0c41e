/// <summary>Whether a player of a squad match plays or watches.</summary>
public enum PlayerState
{
    Playing,
    Spectator
}
