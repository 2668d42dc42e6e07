// Stands in for Unity IAP (UnityEngine.Purchasing), the billing SDK used by src/Purchaser.cs.
// It initialises with the products the code adds, holds no receipts and answers every purchase
// unpaid (OnPurchaseFailed with PaymentDeclined). Only a test's own call to
// PurchasingTestHook.DeliverPurchase makes a purchase succeed; nothing in the game or player calls it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; private set; }

        internal ProductMetadata(decimal localizedPrice) { this.localizedPrice = localizedPrice; }
    }

    public class Product
    {
        // No store backend gives prices here, so every product lists the same fixed price.
        internal const decimal FixedPrice = 2.99m;

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return receipt != null; } }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            this.metadata = new ProductMetadata(FixedPrice);
        }
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();
        internal readonly List<Product> all = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition d in definitions)
            {
                Product p = new Product(d);
                byId[d.id] = p;
                all.Add(p);
            }
        }

        public Product WithID(string id)
        {
            Product p;
            return byId.TryGetValue(id, out p) ? p : null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class UnityPurchasing
    {
        internal static StandInStore current;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            current = new StandInStore(listener, new ProductCollection(builder.products));
            listener.OnInitialized(current, current);
        }
    }

    // The store behind the controller and its extensions: nothing is ever paid here.
    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        // Restores only what holds a receipt, i.e. what a test has paid for; otherwise finds nothing.
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product p in products.all)
                if (p.hasReceipt)
                    listener.ProcessPurchase(new PurchaseEventArgs(p));
            callback(true);
        }

        internal bool Deliver(string productId)
        {
            Product p = products.WithID(productId);
            if (p == null)
                return false;
            p.receipt = "test-receipt:" + productId;
            listener.ProcessPurchase(new PurchaseEventArgs(p));
            return true;
        }
    }

    /// <summary>
    /// Test-only: pays for a product of the initialised store, giving it a receipt and calling the
    /// listener's ProcessPurchase. Returns false when no store is initialised or the id is unknown.
    /// Nothing in the game or the player calls this.
    /// </summary>
    public static class PurchasingTestHook
    {
        public static bool DeliverPurchase(string productId)
        {
            return UnityPurchasing.current != null && UnityPurchasing.current.Deliver(productId);
        }
    }
}
