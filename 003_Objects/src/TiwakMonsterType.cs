/// <summary>
/// The Mayan room's gods.
/// </summary>
public enum TiwakMonsterType
{
    EEVEE,
    PARASAUR,
    BLUEBIRD,
    SERPENT
}
