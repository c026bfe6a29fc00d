// Stand-in for the Unity engine's store (Unity IAP), with the members that IAPFacade calls. It is a
// billing stand-in and answers unpaid: no product has a receipt, a purchase fails and a restore
// restores nothing. It answers on the next frame, as a store does later.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public class ProductDefinition
    {
        /// <summary>
        /// The type is dropped, so this definition keeps only the id, whereas Unity's
        /// ProductDefinition also exposes the type.
        /// </summary>
        public ProductDefinition (string id, ProductType type)
        {
            this.id = id;
        }

        public string id { get; }
    }

    public class Product
    {
        public Product (ProductDefinition definition, string receipt)
        {
            this.definition = definition;
            this.receipt = receipt;
        }

        public ProductDefinition definition { get; }
        public string receipt { get; }
        public bool hasReceipt => !string.IsNullOrEmpty (receipt);
    }

    public class ProductCollection
    {
        readonly List<Product> all;

        public ProductCollection (List<Product> products)
        {
            all = products;
        }

        public Product WithID (string id) => all.Find (product => product.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs (Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized (IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed (InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
        void OnPurchaseFailed (Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase (string productId);
    }

    public interface IStoreExtension
    {
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        void RestoreTransactions (Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T> () where T : IStoreExtension;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance () => new StandardPurchasingModule ();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition> ();

        /// <summary>
        /// The modules passed in are ignored, and every builder starts with no products.
        /// </summary>
        public static ConfigurationBuilder Instance (IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder ();

        public ConfigurationBuilder AddProduct (string id, ProductType type)
        {
            products.Add (new ProductDefinition (id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store (listener, builder);
            Engine.Later (() => listener.OnInitialized (store, store));
        }
    }

    class Store : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
    {
        readonly IStoreListener listener;

        public Store (IStoreListener listener, ConfigurationBuilder builder)
        {
            this.listener = listener;
            products = new ProductCollection (builder.products.ConvertAll (definition => new Product (definition, null)));
        }

        public ProductCollection products { get; }

        public void InitiatePurchase (string productId) => Engine.Later (() => listener.OnPurchaseFailed (products.WithID (productId), PurchaseFailureReason.PaymentDeclined));

        public T GetExtension<T> () where T : IStoreExtension => this is T extension ? extension : default;

        public void RestoreTransactions (Action<bool> callback) => Engine.Later (() => callback (true));
    }
}
