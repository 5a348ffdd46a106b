/*
 * Store provider: lists store items and buys one by StoreItemType, reporting success or failure.
 */
using System.Collections.Generic;
using System;

interface Store : Provider {

	List<StoreItem> GetStoreItems();

	void PurchaseItem(StoreItemType itemType, Action success, Action failure);

}
