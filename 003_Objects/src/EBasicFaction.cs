/// <summary>
/// The values of EBasicFaction that HelpPanelHandler.cs name.
/// </summary>
public enum EBasicFaction
{
    Velnodex,
    Neutral,
    Good,
    Evil
}
