/// <summary>
/// The values of AttachingCosmeticType that SandboxSettingHandler.cs name.
/// </summary>
public enum AttachingCosmeticType
{
    ProtagonistAggressor,
    ProtagonistCivilian,
    ProtagonistInfected
}
