/*
 * Shows one store entry. SetView reads the item, the flags and the buy callback from a dictionary,
 * and the button passes that stored item back through the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class ShopListItem : MonoBehaviour {

    public Action<StoreItem> buyAction;

    public Button buyButton;
    public Text nameText;
    public Text priceText;
    public bool isBestDeal;
    public bool isSave;

    StoreItem storeItem;

	void Start () {
        buyButton.onClick.AddListener(onBuyItemClick);
	}

    void onBuyItemClick() {
        if (buyAction != null) {
            buyAction.Invoke(storeItem);
        }
    }

    public void SetView(Dictionary<string, object> dict, Action<StoreItem> onBuyClick) {
        buyAction = onBuyClick;
        // Each cast throws if its key is missing or holds another type, so callers must supply
        // best, save, item and saleAmount.
        isBestDeal = (bool)dict["best"];
        isSave = (bool)dict["save"];

        storeItem = (StoreItem)dict["item"];

        if (storeItem.title.Contains("Gold"))
        {
            // Drops the first occurrence of "Gold", so "500 Gold" becomes "500 ".
            nameText.text = storeItem.title.Remove(storeItem.title.IndexOf("Gold"), 4);
        }
        else
        {
            nameText.text = storeItem.title;
        }

        priceText.text = storeItem.price;

        if ((int)dict["saleAmount"] != 0) {
        }
    }

    void OnDestroy () {
        buyButton.onClick.RemoveAllListeners();
        buyAction = null;
        storeItem = null;
    }
}
