// Stand-in for the Unity engine's in-app purchasing: a store with no payment behind it. It lists the products it is
// given and answers every purchase unpaid (payment declined); only a test's own call to TestStore.Grant sets a purchase.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension { }

    public interface IGooglePlayStoreExtensions : IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        void OnInitializeFailed(InitializationFailureReason error, string message);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IDetailedStoreListener : IStoreListener
    {
        void OnPurchaseFailed(Product product, PurchaseFailureDescription failureDescription);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void InitiatePurchase(string productId);

        void ConfirmPendingPurchase(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }

        public ProductType type { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; }

        public string receipt { get; internal set; }

        public bool hasReceipt => !string.IsNullOrEmpty(receipt);

        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products) { all = products; }

        public Product[] all { get; }

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The modules passed in are ignored here, whereas Unity's builder uses them to choose the
        /// store it talks to.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Initialization finishes on the next frame of the player loop, as the engine's store answers later.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new TestStore(listener, builder.products.Select(d => new Product(d)).ToArray());
            Action ready = null;
            ready = () =>
            {
                EngineLoop.FrameStarted -= ready;
                TestStore.current = store;
                listener.OnInitialized(store, store);
            };
            EngineLoop.FrameStarted += ready;
        }
    }

    // The store behind UnityPurchasing: every purchase is declined. Grant, called by a test, completes one.
    public sealed class TestStore : IStoreController, IExtensionProvider
    {
        internal static TestStore current;
        readonly IStoreListener listener;

        internal TestStore(IStoreListener listener, Product[] products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        /// <summary>
        /// Always gives null in this stub, unlike Unity, where the extension provider returns an
        /// object implementing the requested extension.
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension { return default; }

        public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }

        public void InitiatePurchase(Product product)
        {
            var reason = product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined;
            if (listener is IDetailedStoreListener detailed)
                detailed.OnPurchaseFailed(product, new PurchaseFailureDescription(product?.definition.id, reason, "The payment was declined."));
            else listener.OnPurchaseFailed(product, reason);
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity's controller finishes the product's pending
        /// transaction with the store.
        /// </summary>
        public void ConfirmPendingPurchase(Product product) { }

        // For tests only: the store reports the product bought, with the given receipt.
        public static PurchaseProcessingResult Grant(string productId, string receipt)
        {
            Product product = current?.products.WithID(productId) ?? throw new InvalidOperationException("No initialized store lists " + productId);
            product.receipt = receipt;
            product.transactionID = Guid.NewGuid().ToString();
            return current.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public class PurchaseFailureDescription
    {
        public PurchaseFailureDescription(string productId, PurchaseFailureReason reason, string message)
        {
            this.productId = productId;
            this.reason = reason;
            this.message = message;
        }

        public string productId { get; }

        public PurchaseFailureReason reason { get; }

        public string message { get; }
    }
}
