/// <summary>
/// The values of EHapticType that CarnivalEvents.cs name.
/// </summary>
public enum EHapticType
{
    CarnivalConsussion
}
