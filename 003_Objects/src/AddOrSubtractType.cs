/// <summary>
/// The values of AddOrSubtractType that GiftboxEffects.cs name.
/// </summary>
public enum AddOrSubtractType
{
    ADD
}
