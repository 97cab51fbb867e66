// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that lists the configured products with a price and answers every purchase unpaid (PaymentDeclined) on a later frame; only a test can set FakeStore.PayNextPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        /// <summary>
        /// The modules passed in are ignored in this stub, while Unity IAP uses them to pick and
        /// configure the store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped in this stub, unlike Unity IAP, whose product definition
            // keeps it.
            m_Products.Add(new ProductDefinition { id = id });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
    }

    public class ProductCollection
    {
        public Product[] all;
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public static class FakeStore
    {
        public static bool PayNextPurchase;
    }

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("[Store] purchase " + (product == null ? "unknown product" : product.definition.id));
                PluginLater.Run(0, () =>
                {
                    if (product == null) listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    else if (!FakeStore.PayNextPurchase) listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    else
                    {
                        FakeStore.PayNextPurchase = false;
                        listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    }
                });
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener };
            // Every product gets the same fixed price string in this stub, while Unity IAP fills
            // the metadata with the price the store reports.
            store.products = new ProductCollection
            {
                all = builder.m_Products.Select(d => new Product { definition = d, metadata = new ProductMetadata { localizedPriceString = "$0.99" } }).ToArray()
            };
            // Initialization always reports success in this stub, whereas Unity IAP can call
            // OnInitializeFailed instead.
            PluginLater.Run(0, () => listener.OnInitialized(store, store));
        }
    }
}
