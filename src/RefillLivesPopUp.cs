/*
 * Shows the refill-lives popup with four choices: buy a refill, ask friends, watch a video ad, or
 * close. The controller calls SetCallBack, then AnimateIn with AddListeners as its completion, so
 * buttons and the life timer are wired only once the panel is in. Exits run ClosePopUp, which
 * unhooks listeners and animates out, then calls Clear; Clear invokes actionOnClose once and
 * destroys the object through the factory. Each choice sets the outcome through actionOnClose: buy
 * swaps in the buy action, and a sent or failed friend request clears it and opens another popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using com.brataren.singleton;

public class RefillLivesPopUp : PopUpBase, IPopUp
{
    private Action actionOnClose;

    public Button askFriendsButton;
    private Action buyLivesAction;
    public Button buyLivesButton;
    public Button backgroundCloseButton;
    public Button closeButton;
    public Button watchButton;

    public GameObject newLife;

    public Text buyPriceText;
    public Text newLifeTimeText;

    private bool _isOpen;
    private bool _isWatchingVideo;

    public void AddListeners()
    {
        buyLivesButton.onClick.AddListener(OnBuyButtonClick);
        askFriendsButton.onClick.AddListener(OnAskClick);
        backgroundCloseButton.onClick.AddListener(OnCloseClick);
        watchButton.onClick.AddListener(OnWatchClick);
        closeButton.onClick.AddListener(OnCloseClick);
        Locator.GetLife().AddTimeListener(onLifeTimerUpdate);
    }

    void OnCloseClick()
    {
        ClosePopUp();
    }

    /// <summary>
    /// RemoveAllListeners clears every listener on these buttons, not only those AddListeners
    /// added; removing the time listener pairs with its registration.
    /// </summary>
    public void RemoveListeners()
    {
        buyLivesButton.onClick.RemoveAllListeners();
        askFriendsButton.onClick.RemoveAllListeners();
        backgroundCloseButton.onClick.RemoveAllListeners();
        watchButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        Locator.GetLife().RemoveTimeListener(onLifeTimerUpdate);
    }

    void onLifeTimerUpdate(int value)
    {
        UpdateTime(value);
    }

    void UpdateTime(int timeLeft)
    {
        // Formats seconds as MM:SS, so 125 gives 2 minutes and 5 seconds, shown as 02:05; the
        // integer division already floors, and minutes above 99 show three digits.
        int displayMins = (Mathf.FloorToInt(timeLeft / 60));
        int displaySecs = (Mathf.FloorToInt(timeLeft - displayMins * 60));
        string displayString = string.Format("{0:D2}:{1:D2}", displayMins, displaySecs);

        if (newLifeTimeText != null)
        {
            newLifeTimeText.text = displayString;
        }
    }

    void OnWatchClick()
    {
        // Listeners stay removed for the whole video and Back is ignored while _isWatchingVideo is
        // set, so the popup stays until OnVideoCallback closes it.
        RemoveListeners();
        _isWatchingVideo = true;
        Locator.GetVideoAd().PlayVideoAd(VideoAdType.LIFE, OnVideoCallback);
    }

    void OnVideoCallback()
    {
        _isWatchingVideo = false;
        Locator.GetLife().RewardLife();
        ClosePopUp();
    }

    void OnAskClick()
    {
        // Listeners are removed first so a second click cannot send another request while one is
        // pending.
        RemoveListeners();
        var facebookManager = Locator.GetFacebookManager();
        if (facebookManager.IsLoggedIn())
        {
            Debug.Log("XXX RefillLivesPopup OnAskClick isLoggedIn");
            facebookManager.AskForLifeFromFriends((FacebookEvent e) =>
            {
                if (e == FacebookEvent.REQUEST_SENT_SUCCESSFUL)
                {
                    // Clearing actionOnClose keeps Clear from running the original close action;
                    // the follow-up popup's close returns control to the map instead.
                    actionOnClose = null;
                    PopupController.Instance.OpenLifeRequestSent(
                        PopupController.Instance.CloseBackGroundWithMapNotify);
                    ClosePopUp();
                }
                else if (e == FacebookEvent.REQUEST_SENT_FAILED)
                {
                    actionOnClose = null;
                    PopupController.Instance.OpenErrorPopUp(
                        PopupController.Instance.CloseBackGroundWithMapNotify);
                    ClosePopUp();
                }
                else if (e == FacebookEvent.REQUEST_SENT_CANCELED)
                {
                    // On cancel the popup stays open, so its buttons and timer are wired again;
                    // any other event leaves them unwired.
                    AddListeners();
                }
                UIStateMachine.Instance.SetUIInteractable(true);
            });
            // Interaction is disabled while the request is pending, and the callback restores it
            // for every event.
            UIStateMachine.Instance.SetUIInteractable(false);
        }
        else
        {
            // The close action moves to the connect popup and is cleared here so it runs once,
            // from there.
            PopupController.Instance.OpenFacebookConnect(actionOnClose);
            actionOnClose = null;
            ClosePopUp();
        }
    }

    private void OnFacebookEvent(FacebookEvent e)
    {
        if (e == FacebookEvent.REQUEST_SENT_SUCCESSFUL)
        {
            actionOnClose = null;
            PopupController.Instance.OpenLifeRequestSent(
                PopupController.Instance.CloseBackGroundWithMapNotify);
            ClosePopUp();
        }
        else if (e == FacebookEvent.REQUEST_SENT_FAILED)
        {
            actionOnClose = null;
            PopupController.Instance.OpenErrorPopUp(
                PopupController.Instance.CloseBackGroundWithMapNotify);
            ClosePopUp();
        }
        else if (e == FacebookEvent.REQUEST_SENT_CANCELED)
        {
            AddListeners();
        }
        UIStateMachine.Instance.SetUIInteractable(true);
        Locator.GetFacebookManager().RemoveFacebookListener(OnFacebookEvent);
    }

    private void OnBuyButtonClick()
    {
        // Buying closes the popup, and Clear then runs the buy action in place of the close
        // action.
        actionOnClose = buyLivesAction;
        ClosePopUp();
    }

    private void ClosePopUp()
    {
        RemoveListeners();
        AnimateOut(Clear);
    }

    public void SetCallBack(Action onCloseAction, Action onBuyLivesAction)
    {
        actionOnClose = onCloseAction;
        buyLivesAction = onBuyLivesAction;

        buyPriceText.text = Locator.GetFinance().GetCost(Item.LIFE_REFILL).ToString();
        var life = Locator.GetLife();
        // At full lives the timer shows 00:00 rather than a countdown.
        if(life.GetCurrentLives() < life.GetMaxLives())
        {
            UpdateTime(life.GetTimeToNextLife ());
        }
        else
        {
            UpdateTime(0);
        }

        var buttonBehavior = watchButton.GetComponent<UICommonButtonBehavior>();
        // Without an available ad the button is disabled, dimmed to 0.6 alpha, and its normal
        // state and label are hidden.
        if (Locator.GetVideoAd().IsVideoAdAvailable(VideoAdType.LIFE))
        {
            watchButton.interactable = true;
            SetAlphaWatchButton(1f);
            buttonBehavior.normal.SetActive(true);
            buttonBehavior.textField.gameObject.SetActive(true);
        }
        else
        {
            watchButton.interactable = false;
            SetAlphaWatchButton(0.6f);
            buttonBehavior.normal.SetActive(false);
            buttonBehavior.textField.gameObject.SetActive(false);
        }
    }

    private void SetAlphaWatchButton(float alpha)
    {
        // Includes the button's own Image as well as its children, and changes only alpha.
        foreach (var image in watchButton.GetComponentsInChildren<Image>())
        {
            var color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }

    public void AnimateIn(Action onCompleteAction = null)
    {
        // _isOpen flips at the start of each animation, so during the exit animation the popup
        // already counts as closed and Back does nothing.
        _isOpen = true;
        AnimationFactory.DefaultPopUpAnimateIn(transform.FindChild("PopUpPanel").gameObject, onCompleteAction);
    }

    public void AnimateOut(Action onCompleteAction = null)
    {
        _isOpen = false;
        AnimationFactory.DefaultPopUpAnimateOut(transform.FindChild("PopUpPanel").gameObject, onCompleteAction);
    }

    public void Clear()
    {
        if (actionOnClose != null)
        {
            actionOnClose();
            actionOnClose = null;
        }
        buyLivesAction = null;
        // Detached before destruction; the factory destroys it by name only if it is still the
        // cached instance for that name.
        transform.SetParent(null);
        PopupFactory.DestroyPopup(this);
    }

    public void Back()
    {
        if (IsOpen() && !_isWatchingVideo)
        {
            ClosePopUp();
        }
    }

    public bool IsOpen()
    {
        return _isOpen;
    }
}
