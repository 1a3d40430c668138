// Stand-in for Unity IAP (UnityEngine.Purchasing): the store lists the catalogue's prices (store/products.txt beside the build); every purchase is declined as unpaid unless a test has paid for the product with TestPayments.Pay.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();

        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The modules are ignored; Initialize always builds this stub's own store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreExtension { }

    public interface IGooglePlayStoreExtensions : IStoreExtension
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
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    /// <summary>Payments only a test can make: the store then sells the product.</summary>
    public static class TestPayments
    {
        internal static readonly HashSet<string> paid = new HashSet<string>();

        public static void Pay(string productId) => paid.Add(productId);

        public static void Clear() => paid.Clear();
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            Engine.Defer(() => new Store(listener).Open(builder.products));

        class Store : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
        {
            readonly IStoreListener listener;

            public ProductCollection products { get; } = new ProductCollection();

            public Store(IStoreListener listener) { this.listener = listener; }

            static void Print(string line) => Engine.Print("[store] " + line);

            public void Open(List<ProductDefinition> definitions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "store", "products.txt");
                Dictionary<string, string> prices = File.ReadAllLines(file).Where(l => l.Contains(' '))
                    .ToDictionary(l => l.Substring(0, l.IndexOf(' ')), l => l.Substring(l.IndexOf(' ') + 1));
                foreach (ProductDefinition d in definitions)
                {
                    bool listed = prices.TryGetValue(d.id, out string price);
                    bool owned = listed && d.type == ProductType.NonConsumable && TestPayments.paid.Contains(d.id);
                    products.list.Add(new Product
                    {
                        definition = d,
                        metadata = new ProductMetadata { localizedPriceString = price ?? "" },
                        availableToPurchase = listed,
                        hasReceipt = owned
                    });
                }
                if (!products.list.Any(p => p.availableToPurchase))
                {
                    Print("initialisation failed: no products available");
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                Print("initialised: " + string.Join(", ", products.list.Select(p => p.definition.id + " " + (p.availableToPurchase ? p.metadata.localizedPriceString : "unavailable") + (p.hasReceipt ? " (owned)" : ""))));
                listener.OnInitialized(this, this);
            }

            public void InitiatePurchase(Product product)
            {
                Print("purchase of " + product.definition.id + " started");
                Engine.Defer(() =>
                {
                    // Availability is not checked: a product missing from products.txt that a test
                    // paid for is still delivered, where Unity IAP fails an unavailable product
                    // with ProductUnavailable.
                    if (!TestPayments.paid.Contains(product.definition.id))
                    {
                        Print("purchase of " + product.definition.id + " declined: not paid");
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    Deliver(product);
                });
            }

            void Deliver(Product product)
            {
                product.hasReceipt = true;
                Print("purchase of " + product.definition.id + " paid");
                // The returned PurchaseProcessingResult is ignored, so Pending has no effect; in
                // Unity IAP a pending purchase stays open and is delivered again until it is
                // confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }

            public T GetExtension<T>() where T : IStoreExtension => this is T extension ? extension : default;

            public void RestoreTransactions(Action<bool> callback)
            {
                Print("restoring purchases");
                Engine.Defer(() =>
                {
                    foreach (Product p in products.list)
                        if (p.definition.type == ProductType.NonConsumable && TestPayments.paid.Contains(p.definition.id)) Deliver(p);
                    callback(true);
                });
            }
        }
    }
}
