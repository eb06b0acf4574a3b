// Stand-in for Unity IAP (an app store that cannot be reached here). It answers unpaid: every
// purchase is declined with PaymentDeclined unless a test's own call sets UnityPurchasing.approve.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        /// <summary>
        /// This interface has only RestoreTransactions here.
        /// </summary>
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public sealed class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public sealed class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase => true;
        public bool hasReceipt { get; internal set; }
    }

    public sealed class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public sealed class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public sealed class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) ids.Add(new KeyValuePair<string, string>(id, store));
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public sealed class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public sealed class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The first store-specific ID is taken whatever store it was listed for, while Unity
            // IAP uses the ID listed for the store in use.
            string storeId = storeIDs?.Select(kv => kv.Key).FirstOrDefault() ?? id;
            products.Add(new ProductDefinition { id = id, storeSpecificId = storeId, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly List<Store> stores = new List<Store>();

        /// <summary>Test only: when true the store approves purchases instead of declining them.</summary>
        public static bool approve { get; set; }

        /// <summary>
        /// Initialization succeeds at once inside this call, and OnInitializeFailed is never
        /// called, while Unity IAP initializes asynchronously and can fail.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener, builder);
            stores.Add(store);
            listener.OnInitialized(store, store);
        }

        /// <summary>A fresh device: no approval, no receipts in any store made so far.</summary>
        internal static void Reset()
        {
            approve = false;
            foreach (Store store in stores)
                foreach (Product p in store.products.all) p.hasReceipt = false;
        }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, ConfigurationBuilder builder)
            {
                this.listener = listener;
                foreach (ProductDefinition d in builder.products) products.all.Add(new Product { definition = d });
            }

            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                if (!approve)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                if (product.definition.type == ProductType.NonConsumable) product.hasReceipt = true;
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            /// <summary>
            /// Restoring always reports false at once and replays no purchases, while a real
            /// restore asks Apple's store and sends owned products through ProcessPurchase.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => callback(false);
        }
    }
}
