/// <summary>
/// The values of ETeam that Initiate.cs name.
/// </summary>
public enum ETeam
{
    Neutral,
    Cultist,
    Coffin,
    Hazard
}
