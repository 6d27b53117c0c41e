/// <summary>
/// The values of CosmeticType that RollercoasterMapFeature.cs name.
/// </summary>
public enum CosmeticType
{
    COSMETIC_CLOTHES,
    COSMETIC_TIE,
    COSMETIC_HAT
}
