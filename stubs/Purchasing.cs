// Stand-in for the engine's in-app store (UnityEngine.Purchasing). It initialises with the products the builder
// was given; every purchase is declined (OnPurchaseFailed) unless a test's own call has set UnityPurchasing.pays,
// and then ProcessPurchase runs; restoring answers with nothing to restore.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable, NonConsumable, Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete, Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, PaymentDeclined, Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable, NoProductsAvailable, AppNotKnown
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    // A product's id in each store.
    public class IDs : IEnumerable
    {
        internal Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
                ids[store] = id;
        }

        public IEnumerator GetEnumerator() => ids.GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal ProductCollection products = new ProductCollection();

        /// <summary>
        /// The module argument is ignored here; in Unity the module supplies the stores that the
        /// builder sets up.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        // The store of this platform: Apple's on Apple platforms, else Google Play.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs = null)
        {
            bool apple = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer;
            string storeId = storeIDs != null && storeIDs.ids.TryGetValue(apple ? AppleAppStore.Name : GooglePlay.Name, out var s) ? s : id;
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId, type = type } });
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        // Set only by a test's own call: the store then takes the payment.
        public static bool pays;

        /// <summary>
        /// This calls OnInitialized at once, before Initialize returns, and it can never call
        /// OnInitializeFailed. In Unity the answer comes later, after the store is reached, and
        /// initialisation can fail.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            listener.OnInitialized(store, store);
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }

        public void InitiatePurchase(Product product)
        {
            if (UnityPurchasing.pays)
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        // The restore succeeds with nothing to restore, so ProcessPurchase is not called.
        public void RestoreTransactions(Action<bool> callback) => callback(true);
    }
}
