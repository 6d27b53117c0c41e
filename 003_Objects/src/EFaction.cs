/// <summary>
/// The sides a role plays for, as the sandbox's role select groups them.
/// </summary>
public enum EFaction
{
    Aggressors,
    Doors,
    Civilians,
    Infected
}
