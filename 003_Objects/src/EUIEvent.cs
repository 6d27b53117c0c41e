/// <summary>
/// The values of EUIEvent that Sniper.cs name.
/// </summary>
public enum EUIEvent
{
    EntityScoped,
    EntityUnscoped,
    StopHunting,
    SetupSniper,
    Meeting_Start,
    ActionDone,
    SetButton
}
