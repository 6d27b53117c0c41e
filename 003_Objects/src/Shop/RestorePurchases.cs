using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Shop
{
    /// <summary>
    /// Button handler for restoring store purchases.
    /// </summary>
    public class RestorePurchases : MonoBehaviour
    {
        private void Start()
        {
            // Restoring is the app stores' (Apple's) business: elsewhere the button is not shown.
            gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer);
        }

        public void ClickRestorePurchaseButton()
        {
            // The store's products that hold a receipt (bought before) are told; with none, nothing is restored.
            IAPManager store = IAPManager.Instance;
            if (!store.IsInitialized())
            {
                Debug.LogWarning("[IAP] Restore: the store is not initialized");
                return;
            }
            int restored = 0;
            foreach (string productId in store.PurchasesAvailable.Keys)
                if (store.CheckProductForReceipt(productId))
                    restored++;
            Debug.Log($"[IAP] Restore: {restored} purchase(s) found");
        }
    }
}
