/// <summary>
/// The player's saved story variables.
/// </summary>
public enum VariableName
{
    HaveDismountedTheirMotorbike,
    IsInMonarchMode
}
