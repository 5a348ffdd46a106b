/*
 * Asks Google Play for the inventory of every known product id and turns the reply into StoreItem
 * lists. On success, products in the Purchased state are reported first through
 * onPreviousPurchase. Every returned SKU is then reported, sorted, through onItemsLoaded. On
 * failure the error is logged and onFailure runs. Destroy detaches the static event handlers that
 * Execute attached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class QueryInventory : IAndroidStoreRequest {

  Action<List<StoreItem>> onItemsLoaded;
  Action<List<StoreItem>> onPreviousPurchase;
  Action onFailure;

  public QueryInventory(Action<List<StoreItem>> itemLoaded, Action<List<StoreItem>> previousPurchase, Action failure) {
    this.onItemsLoaded = itemLoaded;
    this.onPreviousPurchase = previousPurchase;
    this.onFailure = failure;
  }

  public void Execute() {
    GoogleIABManager.queryInventorySucceededEvent += onQuerySuccessful;
    GoogleIABManager.queryInventoryFailedEvent += onQueryFailed;

    GoogleIAB.queryInventory(StoreItem.GetAllProductIds());
  }

  public void Destroy() {
    GoogleIABManager.queryInventorySucceededEvent -= onQuerySuccessful;
    GoogleIABManager.queryInventoryFailedEvent -= onQueryFailed;
  }

  void onQuerySuccessful(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {

    var previousPurchase = new List<StoreItem>();
    // Each purchase is matched against every SKU with the same productId, so a purchase with no
    // SKU in the reply is skipped and duplicate SKUs add duplicate entries.
    foreach (var purchase in purchases) {
      if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
        foreach(var sku in skus) {
          if (purchase.productId == sku.productId) {
            previousPurchase.Add(StoreItem.GetStoreItem(sku));
          }
        }
      }
    }

    // Skipped when nothing matched, so callers get no call at all rather than an empty list.
    if(previousPurchase.Count > 0) {
      onPreviousPurchase(previousPurchase);
    }

    var storeItems = new List<StoreItem>();
    foreach(var sku in skus) {
      StoreItem item = StoreItem.GetStoreItem(sku);
      storeItems.Add(item);
    }

    storeItems.Sort(new StoreItem.StoreItemComparer());
    onItemsLoaded(storeItems);
  }

  void onQueryFailed(String error) {
    UnityEngine.Debug.Log("Query Inventory Request : Store query failed with error: " + error);
    onFailure();
  }
}
