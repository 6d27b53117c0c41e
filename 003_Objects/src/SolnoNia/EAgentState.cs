/*
 * Agent states; Normal 0 and Frenzy 1 line up with EGameState's first two values.
 */
namespace SolnoNia;

public enum EAgentState
{
    Normal,
    Frenzy
}
