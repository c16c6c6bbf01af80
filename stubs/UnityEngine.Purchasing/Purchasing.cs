// Stand-in for Unity IAP (UnityEngine.Purchasing): a fake store. It lists the products it is given, the
// n-th added (from 0) priced "$n.99", answers every purchase as not paid (PaymentDeclined) unless a test
// sets FakeStore.PayPurchases, and restores nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition { public string id; }
    public class ProductMetadata { public string localizedPriceString; }
    public class Product { public ProductDefinition definition; public ProductMetadata metadata; }
    public class PurchaseEventArgs { public Product purchasedProduct; }

    public class ProductCollection : Dictionary<string, Product>
    {
        public Product WithID(string id) => TryGetValue(id, out var p) ? p : null;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { T GetExtension<T>(); }
    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products[id] = new Product
            {
                definition = new ProductDefinition { id = id },
                metadata = new ProductMetadata { localizedPriceString = "$" + products.Count + ".99" }
            };
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Answers at once.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Calls OnInitialized before returning, so the listener has its store controller
            // within the same call. Unity IAP reports initialization later, after it has heard
            // from the store.
            var store = new FakeStore { listener = listener, products = builder.products };
            listener.OnInitialized(store, store);
        }
    }

    public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        // Test-only switch: true makes the store report purchases as paid. Nothing else sets it.
        public static bool PayPurchases;

        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }

        /// <summary>
        /// Answers synchronously, inside this call, whereas Unity IAP reports the result later,
        /// once the store has finished the payment flow.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            if (PayPurchases) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() => (T)(object)this;
        /// <summary>
        /// Reports success at once without passing any product to ProcessPurchase, whereas Unity
        /// IAP calls ProcessPurchase for each restored purchase.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => callback(true);
    }
}
