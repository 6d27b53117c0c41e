/// <summary>
/// The values of ERedCapsuleKingRoundState that PlayerTestMovement.cs name.
/// </summary>
public enum ERedCapsuleKingRoundState
{
    EnigmaState,
    Ended
}
