using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Google Play store: Start runs init and the inventory query, and a purchase is consumed
/// before StoreConfig grants its gold. An owned purchase found by the query was never consumed,
/// so it is consumed and granted then.
/// </summary>
class AndroidStoreAdapter : Provider, Store {

  List<StoreItem> items = new List<StoreItem>();

  public AndroidStoreAdapter() {}

  public void Start() {
    Init init = null;
    init = new Init(delegate(bool supported) {
      init.Destroy();
      if (supported) {
        queryInventory();
      }
    });
    init.Execute();
  }

  public void Destroy() {}

  /// <summary>
  /// Empty until the query has answered, and when billing is not supported.
  /// </summary>
  public List<StoreItem> GetStoreItems() {
    return items;
  }

  public void PurchaseItem(StoreItemType itemType, Action success, Action failure) {
    Debug.Log("PurchaseItem " + itemType);

    Purchase purchase = null;
    purchase = new Purchase(itemType, delegate(bool purchased) {
      purchase.Destroy();
      if (!purchased) {
        failure();
        return;
      }
      consume(itemType, delegate(bool consumed) {
        if (consumed) {
          success();
        } else {
          failure();
        }
      });
    });
    purchase.Execute();
  }

  void queryInventory() {
    QueryInventory query = null;
    query = new QueryInventory(delegate(List<StoreItem> loaded) {
      query.Destroy();
      items = loaded;
    }, delegate(List<StoreItem> owned) {
      foreach (var item in owned) {
        consume(item.type, delegate(bool consumed) {});
      }
    }, delegate() {
      query.Destroy();
    });
    query.Execute();
  }

  /// <summary>
  /// The gold is granted only once the purchase is consumed, so it cannot be granted twice.
  /// </summary>
  void consume(StoreItemType itemType, Action<bool> done) {
    Consume request = null;
    request = new Consume(itemType, delegate(bool consumed) {
      request.Destroy();
      if (consumed) {
        StoreConfig.itemFunction[itemType]();
      }
      done(consumed);
    });
    request.Execute();
  }
}
