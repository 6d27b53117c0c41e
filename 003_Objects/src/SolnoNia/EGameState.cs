namespace SolnoNia;

/// <summary>
/// It has the same members as EAgentState, Normal 0 and Frenzy 1, so cast between them explicitly.
/// </summary>
public enum EGameState
{
    Normal,
    Frenzy
}
