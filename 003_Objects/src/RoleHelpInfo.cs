/// <summary>
/// Which players a map feature's help is shown to: everybody, or the players of one side.
/// </summary>
public enum RoleHelpInfo
{
    ALL,
    GOOSE,
    DUCK,
    NEUTRAL
}
