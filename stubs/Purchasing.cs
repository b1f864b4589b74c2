// Stand-in for the store's purchasing service (UnityEngine.Purchasing), not the service: just the
// members that the game's scripts call. It answers every purchase unpaid; only a test's own call
// (the internal pays flag) makes it pay.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, UserCancelled }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public sealed class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public sealed class ProductMetadata
    {
        public string localizedPriceString;
    }

    public sealed class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase = true;
    }

    public sealed class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public sealed class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product product) => purchasedProduct = product;
    }

    public sealed class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public sealed class ConfigurationBuilder
    {
        internal readonly List<(string id, ProductType type)> products = new List<(string, ProductType)>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add((id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        /// <summary>Set by a test's own call alone: the store then pays.</summary>
        internal static bool pays;

        /// <summary>The host gives the localized price string that the store shows for a product.</summary>
        public static void SetPrice(string productId, string localizedPriceString) => prices[productId] = localizedPriceString;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            foreach ((string id, ProductType type) in builder.products)
                store.products.all.Add(new Product
                {
                    definition = new ProductDefinition { id = id, storeSpecificId = id, type = type },
                    metadata = new ProductMetadata { localizedPriceString = prices.TryGetValue(id, out string p) ? p : "" },
                });
            // Calls OnInitialized at once, before Initialize returns, where the real service
            // answers later and may call OnInitializeFailed; this stub never fails initialization.
            listener.OnInitialized(store, store);
        }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener) => this.listener = listener;

            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                if (pays)
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(IStoreExtension)this;

            /// <summary>
            /// Always reports false at once without reaching any store, where the real Apple
            /// extension reports the restore's outcome.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => callback(false);
        }
    }
}
