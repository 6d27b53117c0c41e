/// <summary>
/// The values of EGameTeam that MorphData.cs name.
/// </summary>
public enum EGameTeam
{
    NotSet
}
