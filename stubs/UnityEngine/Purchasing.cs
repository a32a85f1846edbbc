// Stand-in for Unity IAP's UnityEngine.Purchasing (no store here): every purchase is answered unpaid; only a test may approve one.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> storeIds = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                storeIds[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return storeIds.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }

        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// This is true for every product, whereas Unity reports false for products that the store
        /// did not return as available.
        /// </summary>
        public bool availableToPurchase { get { return true; } }

        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        private readonly List<Product> products = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
                products.Add(new Product(definition));
        }

        public Product WithID(string id) { return products.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        private readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

        public HashSet<ProductDefinition> products { get { return new HashSet<ProductDefinition>(definitions); } }

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The product type and the per-store IDs are ignored here, while Unity keeps them for the
        /// store to use.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration { return (T)(IStoreConfiguration)googlePlay; }

        private class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            /// <summary>
            /// The key is dropped here, whereas Unity IAP uses it to validate Google Play receipts.
            /// </summary>
            public void SetPublicKey(string key) { }
        }
    }

    public static class UnityPurchasing
    {
        private static Store store;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var definitions = new List<ProductDefinition>(builder.products);
            if (definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            store = new Store(listener, new ProductCollection(definitions));
            // Success is reported synchronously, inside Initialize, whereas Unity's store calls
            // back later, once the store has answered.
            listener.OnInitialized(store, store);
        }

        // Tests only: the store approves the product's payment and hands it to the listener.
        internal static PurchaseProcessingResult ApprovePurchase(string productId)
        {
            if (store == null)
                throw new InvalidOperationException("UnityPurchasing is not initialized");
            Product product = store.products.WithID(productId);
            if (product == null)
                throw new ArgumentException("Unknown product " + productId);
            return store.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        internal static void ResetState() { store = null; }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public readonly IStoreListener listener;

            public ProductCollection products { get; private set; }

            public Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(Product product)
            {
                if (product == null || products.WithID(product.definition.id) == null)
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(IStoreExtension)this; }

            // Nothing was ever paid, so the restore succeeds with nothing to restore.
            public void RestoreTransactions(Action<bool> callback) { callback(true); }
        }
    }
}
