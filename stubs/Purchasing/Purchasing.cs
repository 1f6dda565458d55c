// Stand-in for Unity IAP (UnityEngine.Purchasing). There is no store: Initialize hands the listener a controller
// with the builder's products, and a purchase answers unpaid (OnPurchaseFailed) a second later. Only a test's own
// call to UnityPurchasing.AnswerPaid makes the store pay, and then the receipt check (Security) still refuses it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IStoreExtension { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) ids.Add(new KeyValuePair<string, string>(s, id)); }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase { get; internal set; } = true;
        public bool hasReceipt => receipt != null;
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();
        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration => (T)(object)new GooglePlayConfiguration();

        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            public void SetPublicKey(string key) { }
        }
    }

    public static class UnityPurchasing
    {
        static bool answerPaid;

        /// <summary>For a test's own call only: the store pays the next purchases, with a receipt.</summary>
        public static void AnswerPaid(bool paid) => answerPaid = paid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(new Controller(listener, builder.products), new Extensions());

        internal static void Reset() => answerPaid = false;

        class Controller : IStoreController
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Controller(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            public void InitiatePurchase(Product product) =>
                DG.Tweening.DOVirtual.DelayedCall(1f, () =>
                {
                    if (!answerPaid) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                    product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"stand-in\",\"Payload\":\"\"}";
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                });
        }

        class Extensions : IExtensionProvider, IAppleExtensions
        {
            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
            public void RestoreTransactions(Action<bool> callback) => callback(false);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    /// <summary>The receipt check. The project holds no store key, so every receipt is refused.</summary>
    public class CrossPlatformValidator
    {
        readonly byte[] googlePublicKey;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { this.googlePublicKey = googlePublicKey; }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (googlePublicKey == null || googlePublicKey.Length == 0) throw new IAPSecurityException("No public key to check the receipt's signature with.");
            throw new IAPSecurityException("The receipt's signature does not match.");
        }
    }

    /// <summary>The obfuscated store key that Unity IAP generates into a project. This project has none.</summary>
    public static class GooglePlayTangle
    {
        public static byte[] Data() => new byte[0];
    }

    /// <summary>The obfuscated Apple root certificate that Unity IAP generates into a project. This project has none.</summary>
    public static class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }
}
