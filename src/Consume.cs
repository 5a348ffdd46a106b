/*
 * Wraps one Google Play consume call for a store item type and reports the outcome through a bool
 * callback. Execute attaches handlers to the plugin's static consume events before issuing the
 * consume. Destroy must be called afterwards to detach them, or later consume events would still
 * reach this callback.
 */
using System;

class Consume : IAndroidStoreRequest {

  private Action<bool> callback;
  private StoreItemType consumeType;

  public Consume(StoreItemType itemType, Action<bool> consumeCallback) {
    this.consumeType = itemType;
    this.callback = consumeCallback;
  }

  public void Execute() {
    GoogleIABManager.consumePurchaseSucceededEvent += onConsume;
    GoogleIABManager.consumePurchaseFailedEvent += onConsumeFailed;

    GoogleIAB.consumeProduct(StoreItem.GetProductId(consumeType));
  }

  public void Destroy() {
    GoogleIABManager.consumePurchaseSucceededEvent -= onConsume;
    GoogleIABManager.consumePurchaseFailedEvent -= onConsumeFailed;
  }

  void onConsume(GooglePurchase purchase) {
    callback(true);
  }

  void onConsumeFailed(String error) {
    UnityEngine.Debug.Log("Consume Request : Failed with error: " + error);
    callback(false);
  }
}
