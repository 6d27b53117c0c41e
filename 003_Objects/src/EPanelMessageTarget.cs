/// <summary>
/// The values of EPanelMessageTarget that AncientSandsManager.cs name.
/// </summary>
public enum EPanelMessageTarget
{
    Window
}
