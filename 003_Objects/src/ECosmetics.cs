/// <summary>
/// The values of ECosmetics that SandboxSettingHandler.cs name; Max counts the kinds before it.
/// </summary>
public enum ECosmetics
{
    Default,
    L,
    S,
    Max
}
