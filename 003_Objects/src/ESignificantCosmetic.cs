/// <summary>
/// The values of ESignificantCosmetic that SandboxSettingHandler.cs name.
/// </summary>
public enum ESignificantCosmetic
{
    Default
}
