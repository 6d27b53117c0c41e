using System;
using System.Collections.Generic;

namespace Shop
{
    /// <summary>
    /// The store as the battle pass buys through it: a flight pass's purchase found by store id,
    /// the purchase flag, and the catalogue fetched (receipts checked, or the products added).
    /// </summary>
    public partial class IAPManager
    {
        /// <summary>The purchase of the flight pass sold under the store id, given to the callback; nothing when none is sold.</summary>
        public void TryGetIAP(string storeId, Action<IAPPurchase> onFound)
        {
            FlightPass pass = AvailableFlightPasses.Find(p => p != null && p.StoreId == storeId)
                ?? ActivePasses.Find(p => p != null && p.StoreId == storeId);
            if (pass != null)
                onFound?.Invoke(new IAPPurchase(storeId, pass));
        }

        public void SetPurchaseProcess(bool purchasing) => isBuyingProduct = purchasing;

        /// <summary>Checks the store items' receipts, then tells whether any was found.</summary>
        public void FetchReceipts(List<IAPCatalog> storeItems, List<IAPCatalog> catalogs, Action<bool> onDone)
        {
            bool found = false;
            foreach (IAPCatalog item in storeItems)
                found |= item != null && CheckProductForReceipt(item.ProductID);
            onDone?.Invoke(found);
        }

        /// <summary>The catalogues' products are set up in the store (first initialising it), then the callback is told how it went.</summary>
        public void FetchIAPs(List<IAPCatalog> storeItems, List<IAPCatalog> catalogs, Action<bool> onDone)
        {
            List<IAPCatalog> products = new List<IAPCatalog>(storeItems);
            products.AddRange(catalogs);
            Action<bool> done = null;
            if (!IsInitialized())
            {
                done = ok => { OnIAPInitialized -= done; onDone?.Invoke(ok); };
                OnIAPInitialized += done;
                InitializePurchasing(products);
            }
            else
            {
                done = ok => { OnFetchedAdditionalIAPs -= done; onDone?.Invoke(ok); };
                OnFetchedAdditionalIAPs += done;
                FetchAdditionalProducts(products);
            }
        }
    }
}
