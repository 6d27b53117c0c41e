using System;
using UnityEngine;

namespace Assets.Scripts.Objects
{
	/// <summary>
	/// The offer as the shop's claim slots read it: whether it is the mystery shop's, its key, the
	/// kind of a coin offer, and the time left before it expires (counted from when the
	/// shop first read it).
	/// </summary>
	public partial class PlayerOffers
	{
		/// <summary>The time left before an offer expires.</summary>
		public struct ExpirationTime
		{
			public double totalMinutes;
			public int minutes;
			public int seconds;
		}

		/// <summary>The kind of a coin offer (ShopOfferType.Currency).</summary>
		public const int OFFER_TYPE_COIN = (int)ShopOfferType.Currency;

		[NonSerialized]
		private float? firstReadTime;

		/// <summary>The key the offer is claimed under; empty for an offer to claim yet.</summary>
		public string offerKey => offerLookupId ?? string.Empty;

		public bool IsMysteryShop() => OfferContainsMysteryItem();

		public ExpirationTime GetExpirationTimeSpan()
		{
			firstReadTime ??= Time.realtimeSinceStartup;
			double leftMs = Math.Max(0, remainingTimeMS - (Time.realtimeSinceStartup - firstReadTime.Value) * 1000.0);
			TimeSpan left = TimeSpan.FromMilliseconds(leftMs);
			return new ExpirationTime { totalMinutes = left.TotalMinutes, minutes = left.Minutes, seconds = left.Seconds };
		}
	}
}
