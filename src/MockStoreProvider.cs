/*
 * Store that grants gold without any billing. It serves a fixed item list, which Start sorts once.
 * A purchase credits the finance service with the gold count for the item type, then calls success
 * after a 1.2 second LeanTween delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class MockStoreProvider : Provider, Store {

  List<StoreItem> items = new List<StoreItem> {
    new StoreItem("1010w_gold_1700", "1700 Gold (1010! World)", "Rewards 140 Golds.", "114.29", "TL"),
    new StoreItem("1010w_gold_9500", "9500 Gold (1010! World)", "Rewards 140 Golds.", "334.29", "TL"),
    new StoreItem("1010w_gold_800", "800 Gold (1010! World)", "Rewards 140 Golds.", "14.29", "TL"),
    new StoreItem("1010w_gold_4500", "4500 Gold", "Rewards 140 Golds.", "224.29", "TL"),
    new StoreItem("1010w_gold_140", "140 Gold", "Rewards 140 Golds.", "4.29", "TL"),
  };

  public MockStoreProvider() {}

  public void Start() {
    // Sorting happens only here, so GetStoreItems returns the unsorted list if it is called before
    // Start.
    items.Sort(new StoreItem.StoreItemComparer());
  }

  public void Destroy() {}

  /// <summary>
  /// Returns the live list rather than a copy, so changes made by a caller show up in later calls.
  /// </summary>
  public List<StoreItem> GetStoreItems() {
    return items;
  }

  public void PurchaseItem(StoreItemType itemType, Action success, Action failure) {
    Debug.Log("MOCK PurchaseItem " + itemType);

    // Example: GOLD_800 gives 9.99f * 100, about 998.99998, which rounds to 999; the value is only
    // logged.
    double priceInCents = Mathf.Round(getPrice(itemType) * 100f);
    Debug.Log("price value: " + priceInCents);

    // An item type with no case grants nothing, yet success is still scheduled below.
    switch (itemType) {
      case StoreItemType.GOLD_140:
        Locator.GetFinance().Reward(com.brataren.tentenworld.finance.transactions.Reason.PURCHASED, 140);
        break;
      case StoreItemType.GOLD_800:
        Locator.GetFinance().Reward(com.brataren.tentenworld.finance.transactions.Reason.PURCHASED, 800);
        break;
      case StoreItemType.GOLD_1700:
        Locator.GetFinance().Reward(com.brataren.tentenworld.finance.transactions.Reason.PURCHASED, 1700);
        break;
      case StoreItemType.GOLD_4500:
        Locator.GetFinance().Reward(com.brataren.tentenworld.finance.transactions.Reason.PURCHASED, 4500);
        break;
      case StoreItemType.GOLD_9500:
        Locator.GetFinance().Reward(com.brataren.tentenworld.finance.transactions.Reason.PURCHASED, 9500);
        break;
    }
    LeanTween.delayedCall(1.2f, success);
  }

  /// <summary>
  /// Item types not listed return 0f, so their logged price is 0.
  /// </summary>
  static float getPrice(StoreItemType itemType) {
    switch(itemType){
      case StoreItemType.GOLD_140: return 1.99f;
      case StoreItemType.GOLD_800: return 9.99f;
      case StoreItemType.GOLD_1700: return 19.99f;
      case StoreItemType.GOLD_4500: return 49.99f;
      case StoreItemType.GOLD_9500: return 99.99f;
    }

    return 0f;
  }
}
