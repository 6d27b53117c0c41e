namespace SolnoNia;

/// <summary>
/// Normal 0 and Frenzy 1 match EAgentState's members, so cast between them explicitly; None (no
/// level running) and Respawn (an enemy coming back after frenzy mode) are the level's own.
/// </summary>
public enum EGameState
{
    Normal,
    Frenzy,
    None,
    Respawn
}
