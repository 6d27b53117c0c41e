using Shop;
using UnityEngine.Purchasing;

/// <summary>The store catalogues the game asks the store for.</summary>
public static class CatalogManager
{
	/// <summary>The catalogue entry of the current flight pass (bought once).</summary>
	public static IAPCatalog GetFlightCatalogContainer()
	{
		FlightPass current = CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight;
		return new IAPCatalog(current != null ? current.StoreId : null, ProductType.NonConsumable);
	}
}
