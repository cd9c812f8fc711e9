// Plain stand-in for Unity IAP (billing). The store answers unpaid: no purchase completes, and the
// validator throws IAPSecurityException for every receipt except one that a test's own call to
// UnityPurchasing.DeliverPurchase marks as paid. IAPButton, the codeless button, asks the store on a
// click. The tangles carry no key data.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> products = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule first) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(id);
            return this;
        }
    }

    public class ProductDefinition { public string id; }

    public class ProductMetadata
    {
        public string localizedTitle;
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public string receipt;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        internal class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;

            public void InitiatePurchase(string productId)
            {
                Debug.Log("Store: " + productId + " unpaid");
                listener.OnPurchaseFailed(new Product { definition = new ProductDefinition { id = productId }, metadata = new ProductMetadata() }, PurchaseFailureReason.PaymentDeclined);
            }
        }

        internal static Store store;
        internal static readonly HashSet<string> paidReceipts = new HashSet<string>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            store = new Store { listener = listener };
            Debug.Log("Store initialised: " + string.Join(", ", builder.products));
            listener.OnInitialized(store, store);
        }

        /// <summary>
        /// A test's own call: hands a purchase to the registered listener, its receipt valid only
        /// when paid is true.
        /// </summary>
        public static PurchaseProcessingResult DeliverPurchase(string productId, string localizedTitle, decimal localizedPrice, bool paid)
        {
            string receipt = Guid.NewGuid().ToString();
            if (paid) paidReceipts.Add(receipt);
            Product p = new Product
            {
                definition = new ProductDefinition { id = productId },
                metadata = new ProductMetadata { localizedTitle = localizedTitle, localizedPrice = localizedPrice },
                receipt = receipt
            };
            return store.listener.ProcessPurchase(new PurchaseEventArgs(p));
        }
    }

    /// <summary>The codeless button: an NGUI click asks the store to buy productId.</summary>
    public class IAPButton : MonoBehaviour
    {
        public string productId;

        void OnClick()
        {
            if (UnityPurchasing.store == null) Debug.Log("Store not ready for " + productId);
            else UnityPurchasing.store.InitiatePurchase(productId);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt { }

    public class IAPSecurityException : Exception { }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (unityIAPReceipt == null || !UnityPurchasing.paidReceipts.Contains(unityIAPReceipt)) throw new IAPSecurityException();
            return new IPurchaseReceipt[0];
        }
    }
}

/// <summary>Stand-in for the obfuscated Google Play key class: it holds no key data.</summary>
public static class GooglePlayTangle
{
    public static byte[] Data() { return new byte[0]; }
}

/// <summary>Stand-in for the obfuscated Apple root certificate class: it holds no key data.</summary>
public static class AppleTangle
{
    public static byte[] Data() { return new byte[0]; }
}
