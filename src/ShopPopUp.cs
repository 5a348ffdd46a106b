/*
 * Store pop-up. SetView fills the existing child list items from the store's item list, hides
 * unused slots, and shows the no-connection text when the store returns nothing. A buy click
 * starts the purchase and opens the loading overlay. On success or failure, onCloseAction is
 * handed to the follow-up pop-up, then the shop animates out and Clear destroys it. Clear runs
 * onCloseAction only if it has not already been handed on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class ShopPopUp : PopUpBase, IPopUp{

    public GameObject PopUpPanel;
    public Button closeButton;
    public RectTransform listContainer;
    public Text noConnectionText;

    /// <summary>
    /// Runs at most once when the shop closes; every path that uses or hands it on also nulls it.
    /// </summary>
    public Action onCloseAction;

    bool _isOpen;

    #region IPopUp implementation
    public void AnimateIn (Action onCompleteAction = null)
	{
        _isOpen = true;

		AnimationFactory.DefaultPopUpAnimateIn (PopUpPanel, onCompleteAction);
	}

	public void AnimateOut (Action onCompleteAction = null)
	{
        _isOpen = false;

		AnimationFactory.DefaultPopUpAnimateOut (PopUpPanel, onCompleteAction);
	}

	public void Clear ()
    {
        if (onCloseAction != null) {
            onCloseAction.Invoke();
            onCloseAction = null;
        }

        PopupFactory.DestroyPopup(this);
	}

	public void Back ()
    {
        // Ignored while the loading overlay is up, so the back key cannot close the shop
        // mid-purchase.
        if (IsOpen() && !PopupController.Instance.IsLoadingOpen())
        {
			ClosePopUp ();
        }
	}

	public bool IsOpen ()
    {
        return _isOpen;
	}
	#endregion

    public void SetView()
    {
        List<StoreItem> items = Locator.GetStore().GetStoreItems();

        ShopListItem[] uiItems = listContainer.GetComponentsInChildren<ShopListItem>();

        // Slot-index tables: slot 3 is marked best deal and slot 4 save. The sale amount is read
        // by slot, giving 10 for slot 4 and 0 for slots 0 to 3.
        List<int> showCoinAmountId = new List<int>{ 4 };
        List<int> showBestDealId = new List<int>{ 3 };
        List<int> showSaleAmountIds = new List<int>{ 0, 0, 0, 0, 10 };

        for (int i = 0; i < uiItems.Length; i++) {

            // Once store items run out, this slot and every later one is hidden; 3 items and 5
            // slots hide slots 3 and 4.
            if (items.Count <= i) {
                for (int j = i; j < uiItems.Length; j++) {
                    uiItems[j].gameObject.SetActive(false);
                }
                break;
            }

            uiItems[i].SetView(new Dictionary<string, object>{
                { "best", showBestDealId.Contains(i) },
                { "save", showCoinAmountId.Contains(i) },
                { "saleAmount", showSaleAmountIds[i] },
                { "item", items[i] }
            }, OnBuyItemClick);
        }

        bool isList = items.Count > 0;

        noConnectionText.gameObject.SetActive(!isList);
        listContainer.gameObject.SetActive(isList);

        AddListeners();
    }

    void OnBuyItemClick(StoreItem storeItem) {
		Locator.GetStore ().PurchaseItem (storeItem.type, OnBuySuccess, OnBuyFail);
        PopupController.Instance.OpenLoading();
    }

    void OnBuySuccess() {
        PopupController.Instance.OpenPurchaseSuccess(onCloseAction);
        // Nulled after the hand-off so that Clear, reached through ClosePopUp, does not invoke it
        // a second time.
        onCloseAction = null;
        ClosePopUp();
        PopupController.Instance.CloseLoading();
    }

    void OnBuyFail() {
        PopupController.Instance.OpenErrorPopUp(onCloseAction);
        onCloseAction = null;
        ClosePopUp();
        PopupController.Instance.CloseLoading();
    }
    
    void AddListeners () {
        closeButton.onClick.AddListener(onCloseClick);
    }
    void RemoveListeners () {
        closeButton.onClick.RemoveAllListeners();
    }

    void onCloseClick () {
        ClosePopUp();
    }

    void ClosePopUp () {
        RemoveListeners();
        AnimateOut(Clear);
    }
    #region IPopUp Explicit Implementation
    string IPopUp.GetPopupName ()
    {
        return GetPopupName ();
    }

    void IPopUp.SetPopupName (string value)
    {
        SetPopupName (value);
    }
    #endregion
}
