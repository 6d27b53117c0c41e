/// <summary>
/// The values of CardGameActionType that CardGame.cs name.
/// </summary>
public enum CardGameActionType
{
    Steal,
    Framing,
    Snitch,
    None,
    Trade,
    ElectronicWarfare
}
