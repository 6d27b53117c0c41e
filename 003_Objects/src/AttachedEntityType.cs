/// <summary>
/// The values of AttachedEntityType that SandboxSettingHandler.cs name.
/// </summary>
public enum AttachedEntityType
{
    Infected,
    Civilian,
    Aggressor
}
