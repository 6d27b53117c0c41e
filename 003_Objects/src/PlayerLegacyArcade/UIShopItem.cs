using System;
using UnityEngine;

namespace PlayerLegacyArcade
{
	/// <summary>A shop item's data on its card: the product it fits (its kind, prices and bundle limits).</summary>
	public class UIShopItem : MonoBehaviour
	{
		/// <summary>How an item is priced (after BackendType's EITCost).</summary>
		public enum PriceType
		{
			EITCost = BackendType.EITCost,
			IAP
		}

		/// <summary>How many times a bundle may be bought.</summary>
		[Serializable]
		public class BundleConditions
		{
			public string bundleId;
			public int maxPurchases;
		}

		/// <summary>The product an item stands for.</summary>
		[Serializable]
		public class ShopFitItem
		{
			public int productType;
			public int earnedCurrencyCost;
			public string price;
			public int priceType;
			public BundleConditions bundleConditions = new BundleConditions();
		}

		public ShopFitItem FitItem = new ShopFitItem();
	}
}
