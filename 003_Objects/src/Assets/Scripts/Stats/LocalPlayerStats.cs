using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Functions;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Assets.Scripts.Stats
{
	/// <summary>
	/// The local player's stats in the shop: the balance of each currency, and the purchases of each
	/// bundle. A store purchase counts once the backend verifies it.
	/// </summary>
	public class LocalPlayerStats : MonoBehaviour
	{
		/// <summary>The stats in the scene (null while there are none).</summary>
		public static LocalPlayerStats Instance { get; private set; }

		private readonly Dictionary<string, int> currency = new Dictionary<string, int>();
		private readonly Dictionary<string, int> bundlePurchases = new Dictionary<string, int>();

		public IReadOnlyDictionary<string, int> Currency => currency;

		private void Awake() => Instance = this;

		private void OnDestroy()
		{
			if (Instance == this)
				Instance = null;
		}

		/// <summary>The balance of the currency (0 for one the player has none of).</summary>
		public int GetBalance(string currencyType) => currencyType != null && currency.TryGetValue(currencyType, out int value) ? value : 0;

		/// <summary>How many of the bundle the player bought.</summary>
		public int GetBundlePurchases(string bundleId) => bundleId != null && bundlePurchases.TryGetValue(bundleId, out int count) ? count : 0;

		/// <summary>The balances become the ones the backend sent.</summary>
		public void UpdateCurrency(Dictionary<string, int> balances)
		{
			if (balances == null)
				return;
			foreach (KeyValuePair<string, int> balance in balances)
				currency[balance.Key] = balance.Value;
		}

		/// <summary>
		/// Asks the backend to verify the store purchase of the product (the VerifyIAPPurchase cloud
		/// function); a verified purchase counts for its bundle and brings the new balances. A call
		/// that fails counts nothing.
		/// </summary>
		public async void VerifyIAPPurchase(string productId)
		{
			try
			{
				HttpsCallableResult result = await FirebaseFunctions.DefaultInstance.GetHttpsCallable("VerifyIAPPurchase")
					.CallAsync(new Dictionary<string, object> { { "productId", productId } });
				global::Objects.BackendResponse response = result.Data == null ? null : JToken.FromObject(result.Data).ToObject<global::Objects.BackendResponse>();
				if (response == null || !response.isSuccess)
					return;
				bundlePurchases[productId] = GetBundlePurchases(productId) + 1;
				UpdateCurrency(response.Currency);
			}
			catch (Exception exception)
			{
				Debug.LogWarning($"[LocalPlayerStats] The purchase of {productId} was not verified: {exception.Message}");
			}
		}
	}
}
