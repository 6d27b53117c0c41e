/// <summary>
/// The values of CurrencyTypes that ClawMachinePrizeTierHandler.cs name.
/// </summary>
public enum CurrencyTypes
{
    HONK,
    SIZE
}
