/*
 * Single-button speech popup whose behaviour depends on a blocking flag. SetCallBack must be
 * called to wire both buttons. In blocking mode the main button runs the callback and leaves the
 * popup open, and Back is ignored. Otherwise the main button closes the popup and Clear runs the
 * callback. The close button drops the callback, closes the popup without running it, and closes
 * the background.
 */
using System;
using com.brataren.tinyPuppies.Scripts.Analytics;
using com.brataren.tinyPuppies.Scripts.Analytics.EventLogger;
using Assets.Scripts.constants;
using UnityEngine;
using UnityEngine.UI;

public class UpdateGamePopUp : PopUpBase, IPopUp
{
    private Action buttonPressed;
    public Button singleButton;
    
    public GameObject popupPanel;

    public RectTransform characterTransform;

    public Button closeButton;

    private bool isBlocking;
    private bool _isOpen;
    
    public void AnimateIn(Action onCompleteAction = null)
    {
        _isOpen = true;
        AnimationFactory.AnimateInSpeechPopup(popupPanel, characterTransform, onCompleteAction);
    }

    public void AnimateOut(Action onCompleteAction = null)
    {
        _isOpen = false;
        AnimationFactory.AnimateOutSpeechPopup(popupPanel,characterTransform, onCompleteAction);
    }

    public void Clear()
    {
        if (buttonPressed != null) buttonPressed();

        buttonPressed = null;
        
        transform.SetParent(null);
        PopupFactory.DestroyPopup(this);
    }

    public void Back()
    {
        if (!IsOpen()) return;
        if (isBlocking) return;

        OnCloseClick();
    }

    public bool IsOpen()
    {
        return _isOpen;
    }

    private void Start()
    {
        
    }
    
    private void OnButtonClick()
    {
        if (isBlocking)
        {
            // Blocking mode keeps the popup open; the callback is called directly here, so a null
            // callback throws.
            buttonPressed();
            return;
        }
        
        ClosePopUp();
    }

    private void ClosePopUp()
    {
        // Listeners are removed before the out animation, so more clicks cannot start a second
        // close.
        singleButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        AnimateOut(Clear);
    }



    public void SetCallBack(Action onButtonPressed, bool blocking = false)
    {
        isBlocking = blocking;
        
        buttonPressed = onButtonPressed;

        singleButton.onClick.AddListener(OnButtonClick);
        closeButton.onClick.AddListener(OnCloseClick);
    }

    private void OnCloseClick()
    {
        // Cleared before closing so that Clear, which runs after the animation, skips the
        // callback.
        buttonPressed = null;
        ClosePopUp();
        PopupController.Instance.CloseBackGround(true);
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
