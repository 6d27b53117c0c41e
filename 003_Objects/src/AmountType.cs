/// <summary>
/// The values of AmountType that IAPButton.cs name.
/// </summary>
public enum AmountType
{
    Gold,
    Green,
    Blue
}
