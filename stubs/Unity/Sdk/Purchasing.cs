/*
 * Stands in for Unity IAP (UnityEngine.Purchasing). The store is a billing stand-in: it
 * initializes with the builder's products (no prices of its own) and declines every purchase on
 * the next frame; a paid purchase is built by a test and handed to the listener.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable
    }

    public enum InitializationFailureReason
    {
    }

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
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreConfiguration
    {
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    // Collection-initializer ids per store; the billing stand-in needs none.
    public class IDs : IEnumerable
    {
        public void Add(string id, string store)
        {
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new string[0].GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        private readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            // Always hands back the one Google Play configuration, whatever T is asked for. Unity
            // returns the configuration of the store that T names. Here, any T that the private
            // class does not implement throws InvalidCastException at this cast.
            return (T)(IStoreConfiguration)googlePlay;
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            Products.Add(new ProductDefinition(id, type));
            return this;
        }

        private class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            public void SetPublicKey(string key)
            {
            }
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.Products);
            StandInLog.Write("billing", "initialized with " + builder.Products.Count + " products");
            // Calls OnInitialized synchronously, before Initialize returns. In Unity IAP,
            // initialization completes later, and the listener is called back asynchronously.
            listener.OnInitialized(store, store);
        }

        private class StandInStore : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener listener;
            private readonly ProductCollection productCollection;

            public StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                var all = new List<Product>();
                foreach (var definition in definitions)
                {
                    // Every product starts with a null receipt, so nothing counts as already owned
                    // after initialization. Unity restores the receipts of owned products when it
                    // initializes.
                    all.Add(new Product(definition.id, definition.type, null));
                }
                productCollection = new ProductCollection(all);
            }

            public ProductCollection products
            {
                get { return productCollection; }
            }

            public void InitiatePurchase(string productId)
            {
                var product = productCollection.WithID(productId);
                var reason = PurchaseFailureReason.PaymentDeclined;
                if (product == null)
                {
                    product = new Product(productId, ProductType.Consumable, null);
                    reason = PurchaseFailureReason.ProductUnavailable;
                }
                StandInLog.Write("billing", "purchase " + productId + ": declined (" + reason + ")");
                Observable.NextFrame().Subscribe(_ => listener.OnPurchaseFailed(product, reason));
            }

            public void ConfirmPendingPurchase(Product product)
            {
                StandInLog.Write("billing", "confirmed " + product.definition.id);
            }
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        // The product registered with this id, or null.
        public Product WithID(string id)
        {
            return products.Find(p => p.definition.id == id);
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        public ProductType type { get; private set; }
    }

    // No prices or descriptions of its own: both are empty.
    public class ProductMetadata
    {
        public string localizedPriceString
        {
            get { return string.Empty; }
        }

        public string localizedDescription
        {
            get { return string.Empty; }
        }
    }

    public class Product
    {
        // receipt is null for a product not bought.
        public Product(string id, ProductType type, string receipt)
        {
            definition = new ProductDefinition(id, type);
            metadata = new ProductMetadata();
            this.receipt = receipt;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public string receipt { get; private set; }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }
}
