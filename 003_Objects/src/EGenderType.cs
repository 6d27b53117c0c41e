/// <summary>
/// The values of EGenderType that SandboxSettingHandler.cs name.
/// </summary>
public enum EGenderType
{
    Male,
    Female,
    Other
}
