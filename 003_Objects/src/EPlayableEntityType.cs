/// <summary>
/// The values of EPlayableEntityType that Hawk.cs name.
/// </summary>
public enum EPlayableEntityType
{
    HAWK
}
