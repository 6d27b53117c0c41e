/// <summary>
/// The values of ETeam that Initiate.cs name.
/// </summary>
public enum ETeam
{
    Neutral,
    Cultist,
    Coffin,
    Hazard,
    /// <summary>The villagers' (non-evil roles') side.</summary>
    Villager
}
