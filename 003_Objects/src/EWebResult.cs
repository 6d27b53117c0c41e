/// <summary>
/// The values of EWebResult that GameplayMapManager.cs name.
/// </summary>
public enum EWebResult
{
    GENERAL
}
