/// <summary>
/// The values of ESabotageType that WarlockPanelHandler.cs name.
/// </summary>
public enum ESabotageType
{
    NONE
}
