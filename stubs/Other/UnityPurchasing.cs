// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that answers unpaid unless a test called UnityPurchasing.PayNextPurchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }

    public enum InitializationFailureReason
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class ProductDefinition
    {
        public string id { get; }

        public ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get; internal set; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        // The product with this id, or null.
        public Product WithID(string id)
        {
            return products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    // Store-specific ids for a product, written as a collection initializer: new IDs { { "id", "GooglePlay" } }.
    // Nothing reads them: every product is known by its own id.
    public class IDs : IEnumerable
    {
        public void Add(string id, params string[] stores)
        {
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Array.Empty<string>().GetEnumerator();
        }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        private readonly StoreConfiguration configuration = new StoreConfiguration();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        // The store-specific ids are not needed: every product is known by its own id.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }

        // Store settings are accepted and ignored.
        public T Configure<T>()
        {
            return (T)(object)configuration;
        }

        private sealed class StoreConfiguration : IGooglePlayConfiguration
        {
            public void SetPublicKey(string key)
            {
            }
        }
    }

    public static class UnityPurchasing
    {
        // Token for the next purchase; null = the next purchase is declined.
        private static string nextPurchaseToken;

        // Initialization always succeeds: the listener gets a controller holding the added products, all buyable.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
            {
                products.Add(new Product(definition) { availableToPurchase = true });
            }
            listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
        }

        // TEST HOOK ONLY: the game never calls this; only a test's own call does.
        // The next InitiatePurchase is paid: the product gets a Google Play style receipt carrying
        // purchaseToken, and the listener's ProcessPurchase is called instead of OnPurchaseFailed.
        public static void PayNextPurchase(string purchaseToken)
        {
            nextPurchaseToken = purchaseToken;
        }

        // For tests: forget a payment that PayNextPurchase set up but no purchase used.
        public static void Reset()
        {
            nextPurchaseToken = null;
        }

        private sealed class StoreController : IStoreController
        {
            private readonly IStoreListener listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            // Unpaid unless PayNextPurchase was called: then the purchase goes through once.
            public void InitiatePurchase(Product product)
            {
                string token = nextPurchaseToken;
                nextPurchaseToken = null;
                if (token == null)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.hasReceipt = true;
                product.receipt = GooglePlayReceipt(token);
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }

        private sealed class ExtensionProvider : IExtensionProvider
        {
            private readonly AppleExtensions apple = new AppleExtensions();

            public T GetExtension<T>()
            {
                return apple is T extension ? extension : default;
            }
        }

        // Nothing was ever bought, so a restore succeeds with nothing to restore.
        private sealed class AppleExtensions : IAppleExtensions
        {
            public void RestoreTransactions(Action<bool> callback)
            {
                callback?.Invoke(true);
            }
        }

        // A Unity IAP receipt for Google Play, with the parts the game reads:
        // {"Payload":"{\"json\":\"{...purchase...}\",\"signature\":\"...\"}"}
        // The purchase JSON is a string inside the Payload JSON, which is a string inside the receipt.
        private static string GooglePlayReceipt(string purchaseToken)
        {
            var options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            string purchaseJson = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                ["purchaseToken"] = purchaseToken,
            }, options);

            string payload = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                ["json"] = purchaseJson,
                ["signature"] = "c3RhbmQtaW4tc2lnbmF0dXJl",
            }, options);

            return JsonSerializer.Serialize(new Dictionary<string, string>
            {
                ["Payload"] = payload,
            }, options);
        }
    }
}
