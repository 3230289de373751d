// Stand-in for Prime31's StoreKit plug-in (iOS in-app purchases), written for this project.
// The App Store's products and the buyer live in this process. Answers arrive on a later frame (Engine.Later).
// A purchase fails (unpaid) unless a test's own call, PayForTest, has the buyer pay for that product.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Prime31
{
	public class StoreKitProduct
	{
		public string productIdentifier;
		public string title;
		public string price;            // e.g. "0.99"
		public string currencySymbol;
		public string currencyCode;
		public string formattedPrice;   // e.g. "$0.99"
	}

	public class StoreKitTransaction
	{
		public string productIdentifier;
		public string transactionIdentifier;
		public string base64EncodedTransactionReceipt;
		public int quantity;
	}

	public static class StoreKitManager
	{
		static StoreKitManager() { StoreKitBinding.Hook(); }   // so a Reset drops handlers of a finished test

		public static event Action<List<StoreKitProduct>> productListReceivedEvent;
		public static event Action<StoreKitTransaction> purchaseSuccessfulEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action restoreTransactionsFinishedEvent;

		internal static void RaiseProducts(List<StoreKitProduct> p) { if (productListReceivedEvent != null) productListReceivedEvent(p); }
		internal static void RaiseSuccess(StoreKitTransaction t) { if (purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(t); }
		internal static void RaiseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
		internal static void RaiseRestoreFinished() { if (restoreTransactionsFinishedEvent != null) restoreTransactionsFinishedEvent(); }
		internal static void ClearHandlers() { productListReceivedEvent = null; purchaseSuccessfulEvent = null; purchaseFailedEvent = null; restoreTransactionsFinishedEvent = null; }
	}

	public static class StoreKitBinding
	{
		class Product { public string title; public decimal price; public bool consumable; }

		static readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
		static readonly HashSet<string> paying = new HashSet<string>();          // products the buyer will pay for
		static readonly List<StoreKitTransaction> owned = new List<StoreKitTransaction>();   // non-consumables bought
		static int nextTransaction = 1000;
		static bool hooked;

		// Answers with the known products among those asked for, each with its price.
		public static void requestProductData(string[] productIdentifiers)
		{
			var ids = (string[])productIdentifiers.Clone();
			Engine.Later(() => {
				var list = new List<StoreKitProduct>();
				foreach (var id in ids)
				{
					Product p;
					if (!products.TryGetValue(id, out p)) continue;
					string price = p.price.ToString("0.00", CultureInfo.InvariantCulture);
					list.Add(new StoreKitProduct { productIdentifier = id, title = p.title, price = price, currencySymbol = "$", currencyCode = "USD", formattedPrice = "$" + price });
				}
				StoreKitManager.RaiseProducts(list);
			});
		}

		// Succeeds only for a known product the buyer pays for (PayForTest); otherwise the payment fails.
		public static void purchaseProduct(string productIdentifier, int quantity)
		{
			Engine.Later(() => {
				Product p;
				if (productIdentifier == null || !products.TryGetValue(productIdentifier, out p)) { StoreKitManager.RaiseFailed("Invalid product identifier: " + productIdentifier); return; }
				if (!paying.Remove(productIdentifier)) { StoreKitManager.RaiseFailed("Payment not completed"); return; }
				var t = new StoreKitTransaction { productIdentifier = productIdentifier, transactionIdentifier = (nextTransaction++).ToString(), quantity = quantity };
				t.base64EncodedTransactionReceipt = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(productIdentifier + ":" + t.transactionIdentifier));
				if (!p.consumable) owned.Add(t);
				StoreKitManager.RaiseSuccess(t);
			});
		}

		// Sends each non-consumable bought before as a successful purchase again, then says it has finished.
		public static void restoreCompletedTransactions()
		{
			Engine.Later(() => {
				foreach (var t in owned.ToArray()) StoreKitManager.RaiseSuccess(t);
				StoreKitManager.RaiseRestoreFinished();
			});
		}

		// ---- Driving members for the tests (not part of the plug-in) ----

		// A product on sale in the store, at this price in dollars.
		public static void AddProductForTest(string productIdentifier, string title, decimal price, bool consumable)
		{
			products[productIdentifier] = new Product { title = title, price = price, consumable = consumable };
		}

		// The buyer pays for the next purchase of this product.
		public static void PayForTest(string productIdentifier) { paying.Add(productIdentifier); }

		static StoreKitBinding() { Hook(); }

		internal static void Hook()
		{
			if (hooked) return;
			hooked = true;
			Engine.Resetting += Clear;
		}

		static void Clear()
		{
			products.Clear(); paying.Clear(); owned.Clear();
			StoreKitManager.ClearHandlers();
		}
	}
}
