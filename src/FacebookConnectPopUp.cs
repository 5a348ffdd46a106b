/*
 * Offers a Facebook connect in a speech-style pop-up beside a character, showing a reward amount
 * taken from the finance cost of the Facebook reward item. SetCallBack stores the decline and
 * connect callbacks and defaults the close callback to the decline one; AddListeners then wires
 * the two buttons. Each path that closes it removes listeners and animates the panel out, after
 * which Clear runs the chosen close callback once and deactivates the object instead of destroying
 * it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FacebookConnectPopUp : PopUpBase, IPopUp
{
    public Button connectButton;

    public Button noThanksButton;

    public Text rewardText;

    public GameObject popupPanel;

    public RectTransform characterTransform;

    private Action onCloseAction;

    private bool _isOpen;
    private Action onButtonPressedAction;
    private Action onFacebookConnectAction;

    public void AnimateIn(Action onCompleteAction = null)
    {
        _isOpen = true;
        // The root scale and offsets are reset so the pop-up fills its parent before the speech
        // animation starts.
        gameObject.GetComponent<Transform>().localScale = Vector3.one;
        gameObject.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        gameObject.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        AnimationFactory.AnimateInSpeechPopup(this.popupPanel, this.characterTransform, onCompleteAction);
    }

    public void AnimateOut(Action onCompleteAction = null)
    {
        _isOpen = false;
        AnimationFactory.AnimateOutSpeechPopup(popupPanel, this.characterTransform,onCompleteAction);
    }

    public void Clear()
    {
        if (this.onCloseAction != null)
        {
			this.onCloseAction();
		}
		this.onCloseAction = null;
		this.transform.SetParent( null );

        this.gameObject.SetActive(false);
	}

    public void Back()
    {
        if (IsOpen() && !PopupController.Instance.IsLoadingOpen())
        {
            ClosePopUp();
        }
    }

    public bool IsOpen()
    {
        return _isOpen;
    }

    public void AddListeners()
    {
        this.noThanksButton.onClick.AddListener( new UnityAction( this.OnButtonClick ) );
        this.connectButton.onClick.AddListener( new UnityAction( this.OnConnectClick ) );
    }

    public void RemoveListeners()
    {
        this.noThanksButton.onClick.RemoveAllListeners();
        this.connectButton.onClick.RemoveAllListeners();
    }

    private void OnConnectClick()
    {
        // Listeners come off first so a second tap cannot start another login while the loading
        // overlay is up.
        this.RemoveListeners();
        PopupController.Instance.OpenLoading();
        Locator.GetFacebookManager().Login( delegate(FacebookEvent facebookEvent)
        {
            
            if( facebookEvent == FacebookEvent.LOGIN_SUCCESSFUL )
			{
				// On success the close callback becomes the connect callback, so Clear runs it
				// once the out animation ends.
				this.onCloseAction = this.onFacebookConnectAction;
				this.ClosePopUp();
				PopupController.Instance.CloseLoading();
			}
            if( facebookEvent == FacebookEvent.LOGIN_FAILED)
            {
                // On failure the pending close callback is handed to the error pop-up and cleared
                // here, so Clear does not also run it.
                PopupController.Instance.OpenErrorPopUp(this.onCloseAction);
                this.onCloseAction = null;
                this.ClosePopUp();
                PopupController.Instance.CloseLoading();
            }
            
		} );
    }

    private void OnButtonClick()
    {
        onCloseAction = onButtonPressedAction;
        ClosePopUp();
    }

    private void ClosePopUp()
    {
        RemoveListeners();
        AnimateOut(Clear);
    }

    public void SetCallBack(Action onButtonPressed, Action onFacebookConnect)
    {
        this.onButtonPressedAction = onButtonPressed;
        this.onFacebookConnectAction = onFacebookConnect;
        this.onCloseAction = onButtonPressed;
        this.rewardText.text = Locator.GetFinance().GetCost(Item.FACEBOOK_REWARD).ToString();
    }

    string IPopUp.GetPopupName()
    {
        return GetPopupName();
    }

    void IPopUp.SetPopupName(string value)
    {
        SetPopupName(value);
    }
}
