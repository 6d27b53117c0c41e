/// <summary>
/// The values of EGameTeam that MorphData.cs and RoleHandler name.
/// </summary>
public enum EGameTeam
{
    NotSet,
    Goose,
    Duck,
    Dodo
}
