// Stand-in for Unity's in-app purchasing (UnityEngine.Purchasing), a billing service: it answers on
// the loop a moment after each request, as a store does. Initializing succeeds; a purchase is
// declined (unpaid) unless a test's own call has put the product in OwnedProducts; a restore finds
// only such products. Each answer is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : class;
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly Dictionary<string, ProductType> products = new Dictionary<string, ProductType>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products[id] = type; return this; }
    }

    public static class UnityPurchasing
    {
        const float AnswerDelay = 0.5f;

        /// <summary>Test-facing: products that this store treats as paid for.</summary>
        public static readonly HashSet<string> OwnedProducts = new HashSet<string>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, builder = builder };
            Loop.After(AnswerDelay, () =>
            {
                Debug.Log("Store: initialized");
                // Initializing never fails here; Unity's IStoreListener also has
                // OnInitializeFailed, which the store calls when setup fails.
                listener.OnInitialized(store, store);
            });
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            internal ConfigurationBuilder builder;

            public T GetExtension<T>() where T : class => this as T;

            public void InitiatePurchase(string productId) => Loop.After(AnswerDelay, () =>
            {
                var product = new Product { definition = new ProductDefinition { id = productId } };
                if (builder.products.ContainsKey(productId) && OwnedProducts.Contains(productId))
                {
                    Debug.Log("Store: purchased " + productId);
                    // The result of ProcessPurchase is ignored, since Complete is its only value
                    // here; Unity's enum also has Pending, which keeps a purchase open until it is
                    // confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    Debug.Log("Store: purchase of " + productId + " declined");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });

            /// <summary>Hands back each owned non-consumable, then reports the restore done.</summary>
            public void RestoreTransactions(Action<bool> callback) => Loop.After(AnswerDelay, () =>
            {
                foreach (var product in builder.products)
                {
                    if (product.Value != ProductType.NonConsumable || !OwnedProducts.Contains(product.Key)) continue;
                    Debug.Log("Store: restored " + product.Key);
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = new Product { definition = new ProductDefinition { id = product.Key } } });
                }
                Debug.Log("Store: restore finished");
                // The restore always reports success, where Unity passes false when the restore
                // fails.
                callback(true);
            });
        }
    }
}
