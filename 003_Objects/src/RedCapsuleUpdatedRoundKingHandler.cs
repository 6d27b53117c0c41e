using System;

/// <summary>
/// The king round of the red capsule mode: its current state, and the end of the round.
/// </summary>
public class RedCapsuleUpdatedRoundKingHandler : Singleton<RedCapsuleUpdatedRoundKingHandler>
{
    public ERedCapsuleKingRoundState CurrentKingRoundState { get; private set; } = ERedCapsuleKingRoundState.EnigmaState;

    /// <summary>Raised when the round ends.</summary>
    public event Action OnRoundEnded;

    public void EndRound()
    {
        CurrentKingRoundState = ERedCapsuleKingRoundState.Ended;
        OnRoundEnded?.Invoke();
    }
}
