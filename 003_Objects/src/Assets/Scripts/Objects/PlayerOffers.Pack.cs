using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Objects
{
	/// <summary>
	/// The offer as a shop pack shows it: its texts, its cosmetics and their card places, its
	/// discount, its window as dates, and its price in a game currency.
	/// </summary>
	public partial class PlayerOffers
	{
		public string Description => description?.text;

		/// <summary>How many of the offer the player bought of those it may (none when unlimited).</summary>
		public string AvailabilityText => maxPurchase > 0 ? $"{purchased}/{maxPurchase}" : null;

		/// <summary>The cosmetics in the offer, one per filled item slot.</summary>
		public List<PlayerOfferCosmetic> Cosmetics =>
			Items.Where(item => item != null && !string.IsNullOrEmpty(item.itemId))
				.Select(item => new PlayerOfferCosmetic { Id = item.itemId })
				.ToList();

		/// <summary>The slot (place on the card) of each cosmetic, in their order.</summary>
		public List<int> CardPositions =>
			Items.Select((item, slot) => (item, slot)).Where(entry => entry.item != null && !string.IsNullOrEmpty(entry.item.itemId))
				.Select(entry => entry.slot).ToList();

		/// <summary>Whether the offer's contents stay hidden (it holds a mystery item).</summary>
		public bool MysteryOffer => OfferContainsMysteryItem();

		/// <summary>The discount, in percent (the first promo percent; 0 without one).</summary>
		public int DiscountPercent => percents.Count > 0 ? percents[0] : 0;

		public string DiscountText => $"-{DiscountPercent}%";

		/// <summary>The window's start and end as UTC date texts (null when the offer has none).</summary>
		public string DateStart => startDate > 0 ? DateTimeOffset.FromUnixTimeSeconds(startDate).UtcDateTime.ToString("o") : null;

		public string DateEnd => endDate > 0 ? DateTimeOffset.FromUnixTimeSeconds(endDate).UtcDateTime.ToString("o") : null;

		/// <summary>The game currency the offer is paid in (null for a real-money offer).</summary>
		public string Currency => currency1?.currencyType;

		/// <summary>The price in that currency, and the discount taken off it (a negative amount).</summary>
		public int Cost => currency1?.value ?? 0;

		public int CostDiscount => -(Cost * DiscountPercent / 100);

		/// <summary>The price the player pays, as shown.</summary>
		public string DisplayPrice => (Cost + CostDiscount).ToString();
	}

	/// <summary>A cosmetic of an offer: its id, its kind, its rarity tier, and the text shown while it is secret.</summary>
	[Serializable]
	public class PlayerOfferCosmetic
	{
		public string Id;
		public string Type;
		public string RarityTier;
		public string SecretText;
	}

	/// <summary>The kinds of product an offer is, numbered after ShopOfferType's kinds (its offerType numbers).</summary>
	public enum ProductType
	{
		Subscription = 5,
		MysteryOffer = 6
	}
}
