/// <summary>
/// The values of CurrencyType that IAPButton.cs name.
/// </summary>
public enum CurrencyType
{
    IAPMoney
}
