/*
 * Shows the player's received Facebook requests as a selectable list, lets them accept the
 * selected ones, and offers a Facebook login when they are logged out. SetView builds the list
 * from the Facebook manager and registers the button and Facebook listeners. Each REQUESTS_UPDATED
 * event then reconciles the rows against the manager by requestId. Approving sends a capped subset
 * of the selection to the manager and reacts to the events its callback reports. ClosePopUp
 * removes the listeners and animates out, then Clear runs and drops onCloseAction, empties the
 * list and deactivates the object.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class MailBox : PopUpBase, IPopUp {
    public GameObject PopUpPanel;

    public Button approveButton;
    public Button closeButton;
    /// <summary>
    /// Created fresh in SetView, so UpdateMailBox and ConsumeSelectedItems need SetView to have run
    /// first; CheckForZeroCount also handles it being null.
    /// </summary>
    public UIList<FacebookRequest> list;
    public RectTransform listView;
    public GameObject faceBookConnect;
    public Button facebookButton;
    public Text rewardText;
    public GameObject coinIcon;
    /// <summary>
    /// Run once in Clear and then nulled. Paths that open an error or life-full popup hand this
    /// action to that popup and null it here, so it is not run a second time.
    /// </summary>
    public Action onCloseAction;
    public Button selectAllButton;
    public Text zeroInboxText;
    /// <summary>
    /// Set in ConsumeSelectedItems and read later in the manager's asynchronous callback to choose
    /// between the life-full popup and the generic path.
    /// </summary>
    private bool hasTooMuchLifeRequest;
    /// <summary>
    /// True from AnimateIn until AnimateOut; Back uses it to ignore presses while the popup is
    /// closed.
    /// </summary>
    public bool _isOpen;

    public void AnimateIn(Action onCompleteAction = null) { 
		_isOpen = true;
        
        
        //DEF-1523 - PT#67686814
        //opening from another scene causes bugs, forcing to always render in the right place

        var rect = GetComponent<RectTransform>();
        // Zero offsets make the rect fill its parent's anchors, and the scale is reset to one.
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
        rect.localScale = Vector2.one;
        
        PopUpPanel.transform.localScale = Vector3.one;
        AnimationFactory.DefaultPopUpAnimateIn(PopUpPanel, onCompleteAction);
    }
    public void AnimateOut(Action onCompleteAction = null) { 
		_isOpen = false;
		AnimationFactory.DefaultPopUpAnimateOut(PopUpPanel, onCompleteAction);
        // The background is closed when the out-animation starts, not when it completes.
        PopupController.Instance.CloseBackGround(true);
    }
    public void Clear() { 
		PopupController.Instance.SwitchPopUpHistory(null);
        if (onCloseAction != null) 
		{
            onCloseAction();
            onCloseAction = null;
        }
        list.Clear();
		transform.SetParent (null);
		gameObject.SetActive (false);  
    }
    public void Back() { 
		
		// Back is ignored while the loading overlay is open, so a back press during a Facebook
		// request does not close the popup underneath.
		if (IsOpen() && !PopupController.Instance.IsLoadingOpen()) {
			ClosePopUp ();
		}
    }
    public bool IsOpen() {
		return _isOpen; 
	}

    void Start() {
        
    }

    private void AddButtonListeners() {
        closeButton.onClick.AddListener(OnCloseClick);
        approveButton.onClick.AddListener(OnApproveClick);
        selectAllButton.onClick.AddListener(OnSelectAllClick);
        facebookButton.onClick.AddListener(OnConnectClick);
    }

    private void OnConnectClick() {
        // All listeners are removed first, so no button or Facebook event can act on the popup
        // while the login is in progress.
        RemoveListeners();
        PopupController.Instance.OpenLoading();
        Locator.GetFacebookManager().Login((FacebookEvent facebookEvent) => {
            if (facebookEvent == FacebookEvent.LOGIN_SUCCESSFUL) {
                ClosePopUp();
                PopupController.Instance.CloseLoading();
            }
            if (facebookEvent == FacebookEvent.LOGIN_FAILED) {
                // The error popup takes over the close callback, and it is nulled so Clear does
                // not run it too.
                PopupController.Instance.OpenErrorPopUp(onCloseAction);
                onCloseAction = null;
                ClosePopUp();
                PopupController.Instance.CloseLoading();
            }
        });
    }

    public void AddListeners() {
        AddButtonListeners();
        Locator.GetFacebookManager().AddFacebookListener(OnFacebookEvent);
    }

    public void RemoveListeners() {
        closeButton.onClick.RemoveAllListeners();
        approveButton.onClick.RemoveAllListeners();
        selectAllButton.onClick.RemoveAllListeners();
        facebookButton.onClick.RemoveAllListeners();
        Locator.GetFacebookManager().RemoveFacebookListener(OnFacebookEvent);
    }

    /// <summary>
    /// Reconciles the rows with the manager's requests by requestId. Unmatched rows are removed,
    /// matched ids are struck from `requests`, and whatever is left is added as new rows. Example:
    /// rows A and B with manager requests B and C removes A, keeps B and adds C.
    /// </summary>
    private void UpdateMailBox() {
        var listItems = list.GetAllItems();
        var facebookManager = Locator.GetFacebookManager();
        var requests = facebookManager.GetAllReceivedRequests();
        foreach (var listItem in listItems) {
            if (!requests.Exists(x => x.requestId == listItem.GetData().requestId)) {
                list.RemoveItem(listItem);
            } else {
                requests.Remove(requests.Find(x => x.requestId == listItem.GetData().requestId));
            }
        }
        foreach (FacebookRequest request in requests) {
            list.AddItem(request, Resources.Load("UI/PopUp/HD/MailItem"), typeof(MailBoxItem));
        }
        // Refreshes the empty-inbox state after rows were added or removed.
        CheckForZeroCount();
    }

    void OnFacebookEvent(FacebookEvent facebookEvent) {
        if (facebookEvent == FacebookEvent.REQUESTS_UPDATED) {
            UpdateMailBox();
        }
    }

    void OnApproveClick() {
        // Close, approve and select-all stop responding until the request callback either closes
        // the popup or re-adds them through AddButtonListeners.
        closeButton.onClick.RemoveAllListeners();
        approveButton.onClick.RemoveAllListeners();
        selectAllButton.onClick.RemoveAllListeners();
        ConsumeSelectedItems();
    }

    /// <summary>
    /// Caps received lives at the maximum. Example: with 3 of 5 lives and a selection of 4
    /// send-life, 1 ask-life and 1 gate request, 4 + 3 &gt; 5, so only the first 2 send-life
    /// requests go out, together with the ask-life and gate ones. The other 2 stay in the inbox and
    /// the life-full popup follows.
    /// </summary>
    void ConsumeSelectedItems() {
        hasTooMuchLifeRequest = false;
        var selectedRequests = list.GetSelectedItemsData();
        var facebookManager = Locator.GetFacebookManager();
        var life = Locator.GetLife();
        
        List<FacebookRequest> processedRequests = new List<FacebookRequest>();
        var sendLifeRequests = MailBoxUtils.GetSendLifeRequests(selectedRequests);
        // Only SEND_LIFE requests count toward the cap; the other types are never limited.
        if (sendLifeRequests.Count + life.GetCurrentLives() > life.GetMaxLives()) {
            hasTooMuchLifeRequest = true;
            for (int i = 0; i < (life.GetMaxLives() - life.GetCurrentLives()); i++) {
                processedRequests.Add(sendLifeRequests[i]);
            }
            var askLifeRequests = MailBoxUtils.GetAskLifeRequests(selectedRequests);
            var gateRequests = MailBoxUtils.GetGateRequests(selectedRequests);
            processedRequests.AddRange(askLifeRequests);
            processedRequests.AddRange(gateRequests);
        } else {
            // Within the cap, the whole selection is consumed as is, including any request type
            // that the MailBoxUtils filters would not match.
            processedRequests = selectedRequests;
        }
        PopupController.Instance.OpenLoading();
        // The callback can report several events in turn: REQUESTS_UPDATED refreshes the rows, and
        // success or failure then decides whether the popup stays open.
        facebookManager.ConsumeReceivedRequests(processedRequests, (FacebookEvent facebookEvent) => {
            if (facebookEvent == FacebookEvent.REQUESTS_UPDATED) {
                UpdateMailBox();
            }
            if (facebookEvent == FacebookEvent.REQUEST_SENT_SUCCESSFUL) {
                PopupController.Instance.CloseLoading();
                // Runs after the list has been reconciled. An empty inbox closes the popup;
                // otherwise a capped send shows the life-full popup, and an uncapped one
                // re-enables the buttons.
                if (list.ItemCount == 0) {
                    ClosePopUp();
                } else {
                    if(hasTooMuchLifeRequest) {
                        PopupController.Instance.OpenLifeIsFullPopUp(onCloseAction);
                        onCloseAction = null;
                        ClosePopUp();
                    } else
                        AddButtonListeners();
                }
            }
            // On failure the popup always closes. The life-full popup is shown instead of the
            // error popup when the send had been capped.
            if (facebookEvent == FacebookEvent.REQUEST_SENT_FAILED) {
                if (hasTooMuchLifeRequest)
                    PopupController.Instance.OpenLifeIsFullPopUp(onCloseAction);
                else
                    PopupController.Instance.OpenErrorPopUp(onCloseAction);
                PopupController.Instance.CloseLoading();
                onCloseAction = null;
                ClosePopUp();
            }
        });
    }

    private void OnSelectAllClick() {
        list.SetSelectionAll(true);
    }

    void OnCloseClick() {
        ClosePopUp();
    }

    public void SetCallBack(Action onClose) {
        onCloseAction = onClose;
    }

    /// <summary>
    /// Rebuilds the list from the manager's current requests and calls AddListeners. Repeated calls
    /// without RemoveListeners would therefore stack duplicate handlers. The reward label shows the
    /// cost of FACEBOOK_REWARD. The coin icon hides once the stored rewarded flag is true, and the
    /// connect panel shows only while logged out.
    /// </summary>
    public void SetView() {
        var facebookManager = Locator.GetFacebookManager();
        var data = facebookManager.GetAllReceivedRequests();
        list = new UIList<FacebookRequest>(false);
        list.BuildList(listView, data, Resources.Load("UI/PopUp/HD/MailItem"), typeof(MailBoxItem));
        AddListeners();
        CheckForZeroCount();
        rewardText.text = Locator.GetFinance().GetCost(Item.FACEBOOK_REWARD).ToString();
        coinIcon.SetActive(!Locator.GetDB().GetBool(UIConstant.IS_REWARDED_FOR_FACEBOOK_KEY, false));
        faceBookConnect.SetActive(!facebookManager.IsLoggedIn());
    }

    /// <summary>
    /// Picks one of four states: a null list shows the empty text and the connect panel. An empty
    /// list while logged in shows only the empty text, and while logged out shows only the connect
    /// panel. Any rows show the action buttons and hide both.
    /// </summary>
    private void CheckForZeroCount() {
        var facebookManager = Locator.GetFacebookManager();
        if (list != null) {
            if (list.ItemCount < 1) {
                if (facebookManager.IsLoggedIn()) {
                    zeroInboxText.gameObject.SetActive(true);
                    zeroInboxText.text = Locator.GetLocalization().GetString(Dict.UI_MAIL_INBOX_EMPTY);
                    SetButtonsActive(false);
                    faceBookConnect.SetActive(false);
                } else {
                    zeroInboxText.gameObject.SetActive(false);
                    faceBookConnect.SetActive(true);
                    SetButtonsActive(false, 0);
                }
            } else {
                zeroInboxText.gameObject.SetActive(false);
                SetButtonsActive(true);
                faceBookConnect.SetActive(false);
            }
        } else {
            zeroInboxText.gameObject.SetActive(true);
            zeroInboxText.text = Locator.GetLocalization().GetString(Dict.UI_MAIL_INBOX_EMPTY);
            SetButtonsActive(false);
            faceBookConnect.SetActive(true);
        }
    }

    /// <summary>
    /// Changes both interactability and visibility, so hidden buttons also cannot be clicked.
    /// </summary>
    private void SetButtonsActive(bool active, float disabledAlpha = 0) {
        approveButton.interactable = active;
        selectAllButton.interactable = active;
        approveButton.gameObject.SetActive(active);
        selectAllButton.gameObject.SetActive(active);
    }

    private void ClosePopUp() {
        RemoveListeners();
        AnimateOut(Clear);
    }

	/// <summary>
	/// Explicit interface members forward to the name stored by PopUpBase.
	/// </summary>
	string IPopUp.GetPopupName () {
		return GetPopupName ();
	}

	void IPopUp.SetPopupName (string value) {
		SetPopupName (value);
	}
}

/// <summary>
/// Each helper returns a new list from FindAll filtered by requestType, leaving the input list
/// unchanged.
/// </summary>
class MailBoxUtils {
    public static List<FacebookRequest> GetSendLifeRequests(List<FacebookRequest> list) {
        return list.FindAll(x => x.requestType == FacebookRequestType.SEND_LIFE);
    }

    public static List<FacebookRequest> GetAskLifeRequests(List<FacebookRequest> list) {
        return list.FindAll(x => x.requestType == FacebookRequestType.ASK_FOR_LIFE);
    }

    /// <summary>
    /// Gate requests cover both sending and asking for gate help.
    /// </summary>
    public static List<FacebookRequest> GetGateRequests(List<FacebookRequest> list) {
        return list.FindAll(x => x.requestType == FacebookRequestType.SEND_GATE_HELP || x.requestType == FacebookRequestType.ASK_FOR_GATE_HELP);
    }
}
