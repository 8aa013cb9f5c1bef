using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys store products through the billing SDK and hands the result to the caller's callback.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener {
	private static IAPManager instance;

	private ITEM_ID_GROUP buyingItem = ITEM_ID_GROUP.Count;
	private System.Action<ITEM_ID_GROUP, bool, Product> buyCallback;

	public static IAPManager Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<IAPManager>();
			}
			return instance;
		}
	}

	public void BuyConsumable(ITEM_ID_GROUP item, System.Action<ITEM_ID_GROUP, bool, Product> callback) {
		buyingItem = item;
		buyCallback = callback;
		UnityPurchasing.InitiatePurchase(this, item.ToString());
	}

	public void ProcessPurchase(Product product) {
		finishPurchase(true, product);
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
		Debug.LogFormat("[IAP] {0} failed: {1}", product.id, reason);
		finishPurchase(false, product);
	}

	private void finishPurchase(bool isSuccess, Product product) {
		System.Action<ITEM_ID_GROUP, bool, Product> callback = buyCallback;
		buyCallback = null;
		if(callback != null) {
			callback(buyingItem, isSuccess, product);
		}
	}
}
