/// <summary>
/// The values of EPanelID that LoungeManager.cs name.
/// </summary>
public enum EPanelID
{
    VRPlayerProfile,
    ClawMachine
}
