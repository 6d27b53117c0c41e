/*
 * Checks that the purchase manager leaves the store unset and makes every purchase fail when its
 * ban check cannot get an answer. The test clears the server address on the shared API manager and
 * puts it back in the finally block, so later tests still see the original value.
 */
using System.Collections.Generic;
using Shop;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests.Prefabs
{
    public class ShopTests
    {
        [Fact]
        public void WithoutAnAnsweredBanCheckTheStoreStaysShutAndEveryPurchaseFails()
        {
            using var kit = new PanelKit();
            var shop = IAPManager.Instance;
            kit.Keep(shop.gameObject);
            var results = new List<bool>();
            var failures = new List<string>();
            // Every initialization result and failure message is recorded in order, so the
            // assertions can check both how many arrived and what they were.
            shop.OnIAPInitialized += results.Add;
            shop.OnPurchaseItemFailed += (_, message) => failures.Add(message);
            var catalog = new List<IAPCatalog> { new IAPCatalog("pass.premium", ProductType.NonConsumable) };
            string previousUrl = APIManager.Instance.serverUrl;
            try
            {
                // No server: the ban check can't be answered, so the store is not set up.
                APIManager.Instance.serverUrl = null;
                shop.InitializePurchasing(catalog);
                Frames.Wait(0.2f);
                Assert.Equal(new[] { false }, results);
                Assert.False(shop.IsInitialized());
                Assert.False(shop.IsUserPurchaseBanned);

                var pass = new IAPManager.IAPPurchase("pass.premium", new FlightPass { id = "premium" });
                // With a pass, AttemptPurchase still returns true but reports IAP_ERROR_INIT. With
                // a null pass it returns false and reports IAP_ERROR_CLIENT, which lands at index
                // 1 after the first message.
                Assert.True(shop.AttemptPurchase(pass));
                Assert.Equal(new[] { "IAP_ERROR_INIT" }, failures);
                Assert.False(IAPManager.IsBuyingProduct);
                Assert.False(shop.AttemptPurchase(new IAPManager.IAPPurchase("pass.premium", (FlightPass)null)));
                Assert.Equal("IAP_ERROR_CLIENT", failures[1]);
            }
            finally
            {
                APIManager.Instance.serverUrl = previousUrl;
            }
            kit.NoErrors();
        }
    }
}
