// Stand-in for Prime31's Google IAB plugin: a billing service that answers unpaid unless a test has switched it to pay.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePurchase {
	public enum GooglePurchaseState { Purchased }
	public string productId;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo {
	public string productId;
	public string title;
	public string price;
}

public static class GoogleIAB {
	// The products on sale, from a catalog file beside the binaries.
	static List<GoogleSkuInfo> catalog;
	static Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
	static bool pay;

	static GoogleIAB() {
		Engine.OnReset += () => {
			pay = false;
			owned.Clear();
			GoogleIABManager.clear();
		};
	}

	// The one test-only switch: true makes purchases go through.
	public static void PayForTests(bool pay) { GoogleIAB.pay = pay; }

	// No key is checked: billing is reported supported.
	public static void init(string publicKey) { GoogleIABManager.billingSupported(); }

	/// <summary>
	/// Does nothing here; in the plugin it turns signature checking of purchases on or off.
	/// </summary>
	public static void setAutoVerifySignatures(bool shouldVerify) {}

	public static void queryInventory(string[] skus) {
		if(catalog == null) catalog = PluginFiles.Seed("google-iab-catalog.json")["products"].ToObject<List<GoogleSkuInfo>>();
		GoogleIABManager.queryInventorySucceeded(owned.Values.Where(p => skus.Contains(p.productId)).ToList(), catalog.Where(s => skus.Contains(s.productId)).ToList());
	}

	// The result comes a frame later, after the store's dialog would have closed.
	public static void purchaseProduct(string sku) {
		LeanTween.delayedCall(0f, () => {
			if(!pay) {
				GoogleIABManager.purchaseFailed("not paid", 1);
			} else if(owned.ContainsKey(sku)) {
				GoogleIABManager.purchaseFailed("item already owned", 7);
			} else {
				GooglePurchase purchase = new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased };
				owned[sku] = purchase;
				GoogleIABManager.purchaseSucceeded(purchase);
			}
		});
	}

	/// <summary>
	/// Answers within the call, unlike the plugin, whose consume events come back later from the
	/// store.
	/// </summary>
	public static void consumeProduct(string sku) {
		if(owned.Remove(sku, out GooglePurchase purchase)) {
			GoogleIABManager.consumePurchaseSucceeded(purchase);
		} else {
			GoogleIABManager.consumePurchaseFailed("item not owned: " + sku);
		}
	}
}

public static class GoogleIABManager {
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	// Raised synchronously by GoogleIAB.
	internal static void billingSupported() { billingSupportedEvent?.Invoke(); }
	internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
	internal static void purchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
	internal static void purchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
	internal static void consumePurchaseSucceeded(GooglePurchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
	internal static void consumePurchaseFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }

	internal static void clear() {
		billingSupportedEvent = null;
		billingNotSupportedEvent = null;
		queryInventorySucceededEvent = null;
		queryInventoryFailedEvent = null;
		purchaseSucceededEvent = null;
		purchaseFailedEvent = null;
		consumePurchaseSucceededEvent = null;
		consumePurchaseFailedEvent = null;
	}
}
