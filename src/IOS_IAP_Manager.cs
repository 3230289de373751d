using UnityEngine;


#if UNITY_IPHONE || UNITY_ANDROID
using Prime31;
#endif

// The store bridge under IAP_Manager: takes its broadcast requests to the StoreKit plug-in; the
// answers come back through IOS_IAP_Events.
public class IOS_IAP_Manager : MonoBehaviour {
	
	void RequestMultipleProductData(string[] productIDs) {
		Prime31.StoreKitBinding.requestProductData(productIDs);
	}

	void PurchaseProduct(string productID) {
		Prime31.StoreKitBinding.purchaseProduct(productID, 1);
	}

	void RestoreAdFreePurchase() {
		Prime31.StoreKitBinding.restoreCompletedTransactions();
	}

	void RestorePurchase() {
		Prime31.StoreKitBinding.restoreCompletedTransactions();
	}
}
