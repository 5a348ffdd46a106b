using System.Collections.Generic;

/// <summary>
/// One product of the store. The type comes from the sku through StoreConfig, so an unknown sku
/// throws.
/// </summary>
public class StoreItem {

  public string title;
  public string price;
  public StoreItemType type;

  public StoreItem(string sku, string title, string desc, string price, string currency) {
    this.title = title;
    this.price = price;
    this.type = StoreConfig.storeItems[sku];
  }

  public static string[] GetAllProductIds() {
    return new List<string>(StoreConfig.storeItems.Keys).ToArray();
  }

  public static string GetProductId(StoreItemType itemType) {
    foreach (var pair in StoreConfig.storeItems) {
      if (pair.Value == itemType) {
        return pair.Key;
      }
    }
    return null;
  }

  public static StoreItem GetStoreItem(GoogleSkuInfo skuInfo) {
    return new StoreItem(skuInfo.productId, skuInfo.title, null, skuInfo.price, null);
  }

  /// <summary>
  /// Orders by type, so the shop rows run from the smallest pack to the largest.
  /// </summary>
  public class StoreItemComparer : IComparer<StoreItem> {
    public int Compare(StoreItem x, StoreItem y) {
      return x.type.CompareTo(y.type);
    }
  }
}
