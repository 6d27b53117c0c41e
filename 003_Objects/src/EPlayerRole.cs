/// <summary>
/// The values of EPlayerRole that CarnivalManager.cs name.
/// </summary>
public enum EPlayerRole
{
    ENGINEER
}
