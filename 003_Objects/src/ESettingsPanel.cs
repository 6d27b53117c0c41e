/// <summary>
/// The values of ESettingsPanel that HelpPanelHandler.cs name.
/// </summary>
public enum ESettingsPanel
{
    HellpPanel,
    GamemodeHelp
}
