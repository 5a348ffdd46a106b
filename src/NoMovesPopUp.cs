/*
 * Popup shown when the player runs out of moves, offering to give up, buy a second wind, or open
 * the store by tapping the balance widget. AnimateIn subscribes to balance updates so the widget
 * tracks spending, and Clear unsubscribes. Giving up goes through ClosePopUp, so Clear invokes
 * giveUpAction. The second-wind and store choices only animate out and call their callbacks
 * directly, without running Clear.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NoMovesPopUp : PopUpBase, IPopUp {

    public GameObject BackgroundGO;
    public Button GiveUpButton;
    public GameObject PopUpPanel;
    public Button SecondWindButton;
    public Text priceText;
    public Item secondWindItem;
    public MapBalance balance;

    public Action<Item> actionOnClose;
    Action<Item> clickSecondWindAction;
    Action<Item> giveUpAction;
    private Action<Item> storeClickAction;

    public void AnimateIn(System.Action onCompleteAction = null) {
        
        
        //DEF-1523 - PT#67686814
        //opening from another scene causes bugs, forcing to always render in the right place

        var rect = GetComponent<RectTransform>();
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
        rect.localScale = Vector2.one;
        
        AnimationFactory.DefaultPopUpAnimateIn(PopUpPanel, onCompleteAction);
        // This is the only subscription to balance updates; it is removed only in Clear.
        Locator.GetFinance().AddBalanceUpdateListener(OnBalanceUpdate);
    }
    public void AnimateOut(System.Action onCompleteAction = null) {
        AnimationFactory.DefaultPopUpAnimateOut(PopUpPanel, onCompleteAction);
    }
    public void Clear() {
        // actionOnClose receives the current second-wind item; it is set only by OnGiveUpClick or
        // by callers through the public field.
        if (actionOnClose != null)
            actionOnClose(secondWindItem);
        Locator.GetFinance().RemoveBalanceUpdateListener(OnBalanceUpdate);
        actionOnClose = null;
        giveUpAction = null;
        clickSecondWindAction = null;
        storeClickAction = null;
		transform.SetParent (null);
        gameObject.SetActive(false);
    }
    public void Back() {
        
    }

    public bool IsOpen() {
        return false;
    }

    void Start() {
        
	}

    void OnBalanceUpdate(int value) {
        balance.SetBalance(value);
    }

	/// <summary>
	/// The item is fixed to SW_RANDOMBOMBS. Its price comes from the finance cost table, and the
	/// balance widget is seeded with the current balance.
	/// </summary>
	public void SetView (SecondWindType type) {
        secondWindItem = Item.SW_RANDOMBOMBS;
        priceText.text = Locator.GetFinance().GetCost(secondWindItem).ToString();
        OnBalanceUpdate(Locator.GetFinance().GetBalance());
	}

    public void SetCallBacks(Action<Item> giveUpClick, Action<Item> secondWindClick, Action<Item> storeClick) {
		giveUpAction = giveUpClick;
		clickSecondWindAction = secondWindClick;
        storeClickAction = storeClick;
        AddListeners();
    }

    private void ClosePopUp() {
        RemoveListeners();
        AnimateOut(Clear);
    }

    public void RemoveListeners() {
        GiveUpButton.onClick.RemoveAllListeners();
        SecondWindButton.onClick.RemoveAllListeners();
         balance.GetComponent<Button>().onClick.RemoveAllListeners();
    }   

    public void AddListeners() {
        GiveUpButton.onClick.AddListener(OnGiveUpClick);
        SecondWindButton.onClick.AddListener(onSecondWindClick);
        balance.GetComponent<Button>().onClick.AddListener(OnStoreClick);
    }

    private void OnStoreClick() {
        RemoveListeners();
        AnimateOut();
        // The callback runs as soon as the out-animation starts, not when it finishes, and this
        // path does not call Clear.
        storeClickAction(secondWindItem);
    }

    void OnGiveUpClick() {
        // Routing give-up through actionOnClose delays the callback until Clear, after the
        // out-animation completes.
        actionOnClose = giveUpAction;
        ClosePopUp();
    }

     void onSecondWindClick() {
        RemoveListeners();
        AnimateOut();
        clickSecondWindAction(secondWindItem);
    }

	string IPopUp.GetPopupName () {
		return GetPopupName ();
	}

	void IPopUp.SetPopupName (string value) {
		SetPopupName (value);
	}
}
