/// <summary>Purchase checks of the confirm panel.</summary>
public static class ConfirmPurchaseHelpers
{
	/// <summary>Whether the player holds enough of the currency for the cost.</summary>
	public static bool IsPurchasableInCurrency(string currencyType, long cost) =>
		!string.IsNullOrWhiteSpace(currencyType) && ClawMachine.CurrencyManager.instance.GetBalance(currencyType) >= cost;
}
