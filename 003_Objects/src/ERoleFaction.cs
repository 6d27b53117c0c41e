/// <summary>
/// The values of ERoleFaction that NewSettingsPanelHandler.cs name.
/// </summary>
public enum ERoleFaction
{
    None,
    Survivor,
    Leads,
    DarkHunter,
    Cultist,
    Scourge,
    Killer,
    Crew,
    Sabotage,
    Ducks
}
