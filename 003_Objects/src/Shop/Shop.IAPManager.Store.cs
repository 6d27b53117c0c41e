using System.Collections.Generic;
using UnityEngine;

namespace Shop
{
    /// <summary>
    /// The store's failure messages and failed start, and the flight passes the shop offers.
    /// </summary>
    public partial class IAPManager
    {
        /// <summary>The purchase could not be made on this client (nothing to buy).</summary>
        public const string MESSAGE_CLIENT = "IAP_ERROR_CLIENT";

        /// <summary>The store does not sell the product.</summary>
        private const string MESSAGE_STORE = "IAP_ERROR_STORE";

        /// <summary>The store is not initialized.</summary>
        private const string MESSAGE_INIT = "IAP_ERROR_INIT";

        /// <summary>The flight passes the shop offers.</summary>
        public List<FlightPass> AvailableFlightPasses { get; } = new List<FlightPass>();

        /// <summary>The flight passes the player holds.</summary>
        public List<FlightPass> ActivePasses { get; } = new List<FlightPass>();

        // The store could not start: purchases stay off (the player counts as barred from
        // buying when the ban check said so) and the listeners hear the failure.
        private void HandleInitializationFailure(string message)
        {
            Debug.LogWarning("IAP initialization failed: " + message);
            isUserPurchaseBanned = message != null && message.Contains("BANNED");
            isBuyingProduct = false;
            onIAPInitialized?.Invoke(false);
        }
    }

    /// <summary>A purchase kept on disk: what was bought, an offer or a flight pass.</summary>
    [System.Serializable]
    public class IAPReceiptDocument
    {
        public IAPManager.IAPPurchaseType purchaseType;
        public ShopPackHandler offer;
        public FlightPass flight;

        /// <summary>Whether the receipt names nothing bought.</summary>
        public bool Empty => purchaseType == IAPManager.IAPPurchaseType.Offer ? offer == null : flight == null;
    }

    public partial class IAPCatalog
    {
        public string ProductID => productId;

        public UnityEngine.Purchasing.ProductType ProductType => productType;
    }
}

namespace Objects
{
    /// <summary>The store catalog sent to the game's server.</summary>
    [System.Serializable]
    public class IAPCatalogSubmitRequestBody
    {
        public Shop.IAPCatalog[] catalog;

        public IAPCatalogSubmitRequestBody(Shop.IAPCatalog[] _catalog) => catalog = _catalog;
    }
}
