/// <summary>
/// The values of ECosmetics that SandboxSettingHandler.cs name.
/// </summary>
public enum ECosmetics
{
    Max,
    L,
    S,
    Default
}
