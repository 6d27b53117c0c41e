/// <summary>
/// The sabotages: NONE for no sabotage, then each kind.
/// </summary>
public enum ESabotageType
{
    NONE,
    BurnAlive,
    FreezeAlive,
    MakeThemBlind,
    OxygenDepleted,
    PowerOutage,
    ReactorMeltDown,
    ShockAlive,
    FakeVisor
}
