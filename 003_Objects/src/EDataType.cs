/// <summary>
/// The values of EDataType that TutorialEvents.cs name.
/// </summary>
public enum EDataType
{
    Role
}
