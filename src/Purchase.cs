/*
 * Wraps one store purchase. Execute subscribes to the plugin's static success and failure events,
 * then asks it to buy the product id for the item type. Because those events are shared, every
 * Purchase still subscribed hears every outcome until Destroy unsubscribes it.
 */
using System;

class Purchase : IAndroidStoreRequest {

  private Action<bool> callback;
  private StoreItemType purchaseType;

  public Purchase(StoreItemType itemType, Action<bool> purchaseCallback) {
    this.purchaseType = itemType;
    this.callback = purchaseCallback;
  }

  /// <summary>
  /// Like Consume, the shared plugin events stay subscribed until Destroy.
  /// </summary>
  public void Execute() {
    GoogleIABManager.purchaseSucceededEvent += onPurchase;
    GoogleIABManager.purchaseFailedEvent += onPurchaseFailed;

    GoogleIAB.purchaseProduct(StoreItem.GetProductId(purchaseType));
  }

  public void Destroy() {
    GoogleIABManager.purchaseSucceededEvent -= onPurchase;
    GoogleIABManager.purchaseFailedEvent -= onPurchaseFailed;
  }

  void onPurchase(GooglePurchase purchase) {
    // The purchase details are not read, so any success event reports true.
    callback(true);
  }

  void onPurchaseFailed(String error, int response) {
    UnityEngine.Debug.Log("Purchase Request : Failed with error: " + error + " (" + response + ")");
    callback(false);
  }
}
