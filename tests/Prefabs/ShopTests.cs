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
        public void WithoutAnAnsweredBanCheckTheStoreStaysShutAndEveryPurchaseFailsABannedPlayerIsMarked()
        {
            using var kit = new PanelKit();
            var shop = IAPManager.Instance;
            kit.Keep(shop.gameObject);
            var results = new List<bool>();
            var failures = new List<string>();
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
                Assert.True(shop.AttemptPurchase(pass));
                Assert.Equal(new[] { "IAP_ERROR_INIT" }, failures);
                Assert.False(IAPManager.IsBuyingProduct);
                Assert.False(shop.AttemptPurchase(new IAPManager.IAPPurchase("pass.premium", (FlightPass)null)));
                Assert.Equal("IAP_ERROR_CLIENT", failures[1]);

                // A server that answers "banned": the player may not buy.
                using var server = LocalBackend.Listen(out string url);
                APIManager.Instance.serverUrl = url;
                var answer = System.Threading.Tasks.Task.Run(() =>
                {
                    var context = server.GetContext();
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes("{\"status\":\"banned\"}");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                    return context.Request.Url.AbsolutePath;
                });
                shop.InitializePurchasing(catalog);
                for (int i = 0; i < 300 && results.Count < 2; i++) { EngineLoop.RunFrame(); System.Threading.Thread.Sleep(5); }
                Assert.Equal("/bans/status", answer.Result);
                Assert.Equal(new[] { false, false }, results);
                Assert.True(shop.IsUserPurchaseBanned);
                Assert.False(shop.IsInitialized());
            }
            finally
            {
                APIManager.Instance.serverUrl = previousUrl;
            }
            kit.NoErrors();
        }
    

        [Fact]
        public void ACleanPlayersStoreOpensButTheStoreDeclinesThePaymentAndNothingIsBought()
        {
            using var kit = new PanelKit();
            var shop = IAPManager.Instance;
            kit.Keep(shop.gameObject);
            var results = new List<bool>();
            var failures = new List<string>();
            int bought = 0;
            shop.OnIAPInitialized += results.Add;
            shop.OnPurchaseItemFailed += (_, message) => failures.Add(message);
            shop.OnPurchasedItem += (_, _) => bought++;
            string previousUrl = APIManager.Instance.serverUrl;
            using var server = LocalBackend.Listen(out string url);
            var paths = new System.Collections.Concurrent.ConcurrentQueue<string>();
            System.Threading.Tasks.Task.Run(() =>
            {
                while (server.IsListening)
                {
                    System.Net.HttpListenerContext context;
                    try { context = server.GetContext(); } catch { return; }
                    paths.Enqueue(context.Request.Url.AbsolutePath);
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes("{\"status\":\"ok\"}");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            try
            {
                APIManager.Instance.serverUrl = url;
                shop.InitializePurchasing(new List<IAPCatalog> { new IAPCatalog("pass.premium", ProductType.NonConsumable) });
                for (int i = 0; i < 300 && results.Count == 0; i++) { EngineLoop.RunFrame(); System.Threading.Thread.Sleep(5); }
                Assert.Equal(new[] { true }, results);
                Assert.True(shop.IsInitialized());
                Assert.Contains("pass.premium", shop.PurchasesAvailable.Keys);

                Assert.True(shop.AttemptPurchase(new IAPManager.IAPPurchase("pass.premium", new FlightPass { id = "premium" })));
                Frames.Wait(0.2f);
                Assert.Single(failures);
                Assert.Equal(0, bought);
                Assert.False(IAPManager.IsBuyingProduct);
                Assert.Contains("/bans/status", paths);
            }
            finally
            {
                APIManager.Instance.serverUrl = previousUrl;
            }
            kit.NoErrors();
        }
    }
}
