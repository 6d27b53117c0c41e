using System;
using System.Collections.Generic;
using System.Linq;
using Objects;

namespace Assets.Scripts.Objects
{
	public partial class PlayerOffers
	{
		/// <summary>
		/// The offer as the store defines it (its type, value and free rewards).
		/// </summary>
		public GameOffer Offer = new GameOffer();

		/// <summary>Set on the offer the store marks as the best deal.</summary>
		public bool isBestDeal;

		/// <summary>Whether the offer is on sale now.</summary>
		public bool active;

		/// <summary>The player's records of the offer's items they own, by item id.</summary>
		[NonSerialized]
		public Dictionary<string, UserUnlockable> itemIdToOwnership = new Dictionary<string, UserUnlockable>();

		/// <summary>Time left (ms) before each owned item of the offer expires, by item id.</summary>
		[NonSerialized]
		public Dictionary<string, long> timeUntilExpirationDict = new Dictionary<string, long>();

		[NonSerialized]
		private OfferItem[] items;

		/// <summary>The offer's unlockable items, from its unlockable ids.</summary>
		public OfferItem[] Items => items ??= new[] { unlockableId1, unlockableId2, unlockableId3, unlockableId4, unlockableId5,
			unlockableId6, unlockableId7, unlockableId8, unlockableId9, unlockableId10 }
			.Where(id => id != null).Select(id => new OfferItem { itemId = id }).ToArray();

		/// <summary>The offer's price in cents, from its price label.</summary>
		public int Price => priceInfo?.label?.valueInCent ?? 0;

		/// <summary>How long (ms) the offer stays on sale.</summary>
		public long timeLength => remainingTimeMS;

		/// <summary>The offer's type, from its type id.</summary>
		public OfferType OfferType => Enum.TryParse(offerTypeId, true, out OfferType type) ? type : OfferType.NONE;

		/// <summary>
		/// The owned item of the offer that expires last and its time left, or null when no item is owned.
		/// </summary>
		public (string, long)? HasLongestTimeObject()
		{
			if (timeUntilExpirationDict == null || timeUntilExpirationDict.Count == 0)
				return null;
			var longest = timeUntilExpirationDict.OrderByDescending(pair => pair.Value).First();
			return (longest.Key, longest.Value);
		}

		/// <summary>
		/// A copy of the offer with the player's owned items of it looked up in userUnlockables.
		/// </summary>
		public PlayerOffers copyAndCheck(Dictionary<string, UserUnlockable> userUnlockables, bool isGift)
		{
			var copy = (PlayerOffers)MemberwiseClone();
			copy.items = null;
			copy.itemIdToOwnership = new Dictionary<string, UserUnlockable>();
			copy.timeUntilExpirationDict = new Dictionary<string, long>();
			foreach (var item in copy.Items)
			{
				if (userUnlockables == null || !userUnlockables.TryGetValue(item.itemId, out var owned))
					continue;
				copy.itemIdToOwnership[item.itemId] = owned;
				// An owned item for a time: what is left of it, from when it was got (timestamp) and its length.
				long left = owned.timestamp + owned.timeLeft - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				if (owned.timeLeft > 0 && left > 0)
					copy.timeUntilExpirationDict[item.itemId] = left;
			}
			return copy;
		}
	}

	public partial class GiftOffers
	{
		/// <summary>The gift's id.</summary>
		public string Id => id;
	}

	/// <summary>
	/// One item of an offer, and how many of it come free on top.
	/// </summary>
	[Serializable]
	public class OfferItem
	{
		public string itemId;
		public int bonusAmount;
	}
}
