/*
 * Relays StoreKit plug-in events to an IAP_Manager, subscribing while enabled and unsubscribing on
 * disable so no handler outlives it. Prices go to updatePrice and failures to PurchaseFailed. A
 * success stores the transaction in transactionData before starting PurchaseCompleted. A restore
 * that finishes with no success since the last restore request ends in NoPurchaseFound.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Prime31
{
	// Hands the StoreKit plug-in's answers to the IAP_Manager.
	public class IOS_IAP_Events : MonoBehaviour
	{
		public IAP_Manager iapManager;

		/// <summary>
		/// Counts successes since a restore request last reset it to zero.
		/// </summary>
		int restored;

		void OnEnable()
		{
			StoreKitManager.productListReceivedEvent += productListReceived;
			StoreKitManager.purchaseSuccessfulEvent += purchaseSuccessful;
			StoreKitManager.purchaseFailedEvent += purchaseFailed;
			StoreKitManager.restoreTransactionsFinishedEvent += restoreTransactionsFinished;
		}

		void OnDisable()
		{
			StoreKitManager.productListReceivedEvent -= productListReceived;
			StoreKitManager.purchaseSuccessfulEvent -= purchaseSuccessful;
			StoreKitManager.purchaseFailedEvent -= purchaseFailed;
			StoreKitManager.restoreTransactionsFinishedEvent -= restoreTransactionsFinished;
		}

		void productListReceived(List<StoreKitProduct> products)
		{
			foreach (StoreKitProduct p in products)
				iapManager.updatePrice(p.productIdentifier, p.formattedPrice);
		}

		void purchaseSuccessful(StoreKitTransaction transaction)
		{
			restored++;
			IAP_Manager.transactionData = transaction.productIdentifier + ":" + transaction.transactionIdentifier + ":" + transaction.base64EncodedTransactionReceipt;
			// Runs on iapManager, so the coroutine belongs to that component's object.
			iapManager.StartCoroutine(iapManager.PurchaseCompleted(transaction.productIdentifier));
		}

		void purchaseFailed(string error)
		{
			Debug.Log("Purchase failed: " + error);
			iapManager.PurchaseFailed();
		}

		// The restore requests IAP_Manager broadcasts reach this bridge too: count what comes back.
		void RestoreAdFreePurchase() { restored = 0; }
		void RestorePurchase() { restored = 0; }

		void restoreTransactionsFinished()
		{
			if (restored == 0)
				iapManager.NoPurchaseFound();
		}
	}
}
