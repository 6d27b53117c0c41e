/// <summary>
/// The values of EFaction that SandboxSettingHandler.cs name.
/// </summary>
public enum EFaction
{
    Aggressors,
    Doors
}
