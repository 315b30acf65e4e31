// Stand-in for Unity IAP (UnityEngine.Purchasing): an offline store that declines payment unless a test sets StandInStore.DeliverPurchases.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        /// <summary>
        /// Always true here, since nothing in this store sets it from store data.
        /// </summary>
        public bool availableToPurchase = true;
        public string receipt;

        public Product(string id, string receipt = null)
        {
            definition = new ProductDefinition { id = id, storeSpecificId = id };
            this.receipt = receipt;
        }
    }

    public class ProductCollection
    {
        public readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is ignored and is not kept on the definition.
            products.all.Add(new Product(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Initialization completes at once and always succeeds, so OnInitializeFailed is never
        /// called, whereas Unity IAP contacts the store and reports back later.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore { listener = listener, products = builder.products };
            listener.OnInitialized(store, store);
        }
    }

    // Stand-in only: the store, its switch (reset on Engine.Cleared) and the receipts it issued.
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public static bool DeliverPurchases;
        internal static readonly Dictionary<string, Security.StandInReceipt> Issued = new Dictionary<string, Security.StandInReceipt>();
        internal IStoreListener listener;

        static StandInStore()
        {
            Engine.Cleared += delegate
            {
                DeliverPurchases = false;
                Issued.Clear();
            };
        }

        public ProductCollection products { get; internal set; }

        public void InitiatePurchase(Product product)
        {
            if (!DeliverPurchases)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            Security.StandInReceipt r = new Security.StandInReceipt(product.definition.id, Application.identifier);
            product.receipt = "stand-in-store:" + r.transactionID;
            Issued[product.receipt] = r;
            // The returned result is ignored, so a Pending answer is never delivered again, unlike
            // Unity IAP, which redelivers pending purchases until they are confirmed.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        // Nothing bought in an earlier run is kept, so there is nothing to restore.
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(true);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    internal class StandInReceipt : IPurchaseReceipt
    {
        public string productID { get; }
        public DateTime purchaseDate { get; } = DateTime.UtcNow;
        public string transactionID { get; } = Guid.NewGuid().ToString("N");
        public readonly string appId;

        public StandInReceipt(string productID, string appId)
        {
            this.productID = productID;
            this.appId = appId;
        }
    }

    public class IAPSecurityException : Exception { }

    // The keys are unused: the stand-in store's record of the receipts it issued is the proof.
    public class CrossPlatformValidator
    {
        private readonly string appId;

        public CrossPlatformValidator(byte[] googleData, byte[] appleData, string appId)
        {
            this.appId = appId;
        }

        public IPurchaseReceipt[] Validate(string receipt)
        {
            StandInReceipt r;
            // A receipt passes only if this store issued it since the last Engine.Cleared, under
            // the same appId; any other string throws IAPSecurityException, with no signature
            // check.
            if (receipt == null || !StandInStore.Issued.TryGetValue(receipt, out r) || r.appId != appId)
            {
                throw new IAPSecurityException();
            }
            return new IPurchaseReceipt[] { r };
        }
    }

    // The real tangle classes are generated, obfuscated keys; these hold none.
    public static class GooglePlayTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    public static class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }
}
