/// <summary>
/// The values of EInputType that HelpPanelHandler.cs name.
/// </summary>
public enum EInputType
{
    YellowStick,
    Keyboard
}
