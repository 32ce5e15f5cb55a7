// Stand-in for Prime31's Google in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): unpaid, owns nothing unless a test adds to it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prime31 {
	public class GooglePurchase {
		public string productId;
		public int purchaseState;
	}

	public class GoogleSkuInfo {
		public string productId;
		public string priceCurrencyCode;
		public long priceAmountMicrosInt;
		public string price;
	}

	public static class GoogleIAB {
		public static bool billingSupported = true;
		public static List<GoogleSkuInfo> products = new List<GoogleSkuInfo>();
		public static List<GooglePurchase> owned = new List<GooglePurchase>();

		public static void init(string publicKey) {
			// The events fire during this call and publicKey is never used. The plug-in's answers
			// come back from Android on a later frame.
			if (billingSupported) {
				GoogleIABManager.billingSupported();
			} else {
				GoogleIABManager.billingNotSupported("billing not supported");
			}
		}

		public static void queryInventory(string[] skus) {
			GoogleIABManager.queryInventorySucceeded(owned.Where(p => skus.Contains(p.productId)).ToList(), products.Where(p => skus.Contains(p.productId)).ToList());
		}

		public static void consumeProduct(string productId) {
			GooglePurchase purchase = owned.FirstOrDefault(p => p.productId == productId);
			if (purchase != null) {
				owned.Remove(purchase);
				GoogleIABManager.consumePurchaseSucceeded(purchase);
			} else {
				GoogleIABManager.consumePurchaseFailed("not owned");
			}
		}
	}

	public static class GoogleIABManager {
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string> consumePurchaseFailedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;

		public static void myQuerryInventoryFail() {
			if (queryInventoryFailedEvent != null) queryInventoryFailedEvent("init failed");
		}

		internal static void billingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void billingNotSupported(string e) { if (billingNotSupportedEvent != null) billingNotSupportedEvent(e); }
		internal static void queryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }
		internal static void consumePurchaseSucceeded(GooglePurchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
		internal static void consumePurchaseFailed(string e) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(e); }
	}
}
