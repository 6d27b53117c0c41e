/// <summary>
/// The values of ECosmeticTab that SandboxSettingHandler.cs name.
/// </summary>
public enum ECosmeticTab
{
    Skins,
    CosmeticBundle,
    None,
    Colors,
    CosmeticBanner,
    CosmeticCard,
    SkinTones
}
