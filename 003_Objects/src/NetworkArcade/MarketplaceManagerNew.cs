using Assets.Scripts.Objects;
using Assets.Scripts.Stats;
using PlayerLegacyArcade;

namespace NetworkArcade
{
	/// <summary>The marketplace's rules: which offers run on a timer, what the player can afford, and which items are store products.</summary>
	public class MarketplaceManagerNew
	{
		public static MarketplaceManagerNew Instance { get; } = new MarketplaceManagerNew();

		/// <summary>Whether the offer shows a timer (it runs for a time).</summary>
		public bool IsOfferTimeBased(PlayerOffers offer) => offer != null && offer.CanDisplayTimer();

		/// <summary>Whether the local player holds at least that much of the currency.</summary>
		public bool CheckBalance(string currencyType, int amount) =>
			LocalPlayerStats.Instance != null && LocalPlayerStats.Instance.GetBalance(currencyType) >= amount;

		/// <summary>Whether the item is bought in the store with real money.</summary>
		public bool IsProductIAP(UIShopItem item) => item != null && item.FitItem.priceType == (int)UIShopItem.PriceType.IAP;

		/// <summary>Whether the player bought the bundle as many times as it may be bought.</summary>
		public bool IsFullyPurchased(LocalPlayerStats stats, UIShopItem.BundleConditions conditions) =>
			stats != null && conditions != null && conditions.maxPurchases > 0 && stats.GetBundlePurchases(conditions.bundleId) >= conditions.maxPurchases;
	}
}
