/// <summary>
/// The values of EGameMap that NewSettingsPanelHandler.cs name.
/// </summary>
public enum EGameMap
{
    Pennywall,
    TBD
}
