// Plain stand-ins for the ad SDK (UnityEngine.Advertisements), which reports every ad as watched to
// its end, and the billing SDK (UnityEngine.Purchasing), which answers every purchase as not paid.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions options = null)
        {
            Debug.Log("[Ad] shown: " + placementId);
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined }

    public class Product
    {
        public string id;
        public string receipt;
    }

    public interface IStoreListener
    {
        void ProcessPurchase(Product product);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public static class UnityPurchasing
    {
        /// <summary>Whether the store takes payments; false unless a test's own call sets it.</summary>
        public static bool paymentsAccepted;

        public static void InitiatePurchase(IStoreListener listener, string productId)
        {
            var product = new Product { id = productId };
            Debug.Log("[Store] purchase asked: " + productId);
            if (!paymentsAccepted) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
            product.receipt = "{\"Store\":\"stand-in\",\"productId\":\"" + productId + "\"}";
            listener.ProcessPurchase(product);
        }
    }
}
