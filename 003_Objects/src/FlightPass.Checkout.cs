/// <summary>The pass as the store's checkout names it.</summary>
public partial class FlightPass
{
	public string pass_id => id;

	public string pass_name => name;

	/// <summary>The pass's price in cents.</summary>
	public int pass_cost => priceInfo?.label?.valueInCent ?? 0;

	/// <summary>The store product the pass is bought as.</summary>
	public string productId => priceInfo?.GetStoreId();
}
