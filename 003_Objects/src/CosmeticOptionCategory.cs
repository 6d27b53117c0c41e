/// <summary>
/// The values of CosmeticOptionCategory that SandboxSettingHandler.cs name.
/// </summary>
public enum CosmeticOptionCategory
{
    Accessories,
    HatsAndFormalWear,
    ClothingAndBodies,
    Colors,
    SkinTones
}
