/*
 * Two-button confirmation popup. SetCallBack stores the confirm and cancel actions, and
 * AddListeners wires the buttons. A click records the matching action, removes the listeners and
 * animates out; Clear then runs that action once, drops both actions, detaches the popup and
 * deactivates it. Back acts like cancel while the popup is open.
 */
using System;
using Assets.Scripts.constants;
using UnityEngine;
using UnityEngine.UI;

public class YesNoChoicePopUp : PopUpBase , IPopUp
{
    private Action actionOnClose;
    private Action cancelAction;
    public Button cancelButton;
    private Action confirmAction;

    public GameObject popupPanel;

    public RectTransform characterTransform;
    public Button confirmButton;
    private bool _isOpen;

    public void AddListeners()
    {
        confirmButton.onClick.AddListener(OnConfirmButtonClick);
        cancelButton.onClick.AddListener(OnCancelClick);
    }

    public void RemoveListeners()
    {
        confirmButton.onClick.RemoveAllListeners();
        cancelButton.onClick.RemoveAllListeners();
    }

    private void OnCancelClick()
    {
        // The choice is only recorded here; the action runs in Clear after the out animation.
        actionOnClose = cancelAction;
        
        ClosePopUp();
    }

    private void OnConfirmButtonClick()
    {
        actionOnClose = confirmAction;
        
        ClosePopUp();
    }

    private void ClosePopUp()
    {
        // Removing the listeners first stops a second click from replacing the chosen action
        // during the animation.
        RemoveListeners();
        AnimateOut(Clear);
    }

    public void SetCallBack(Action onConfirmAction, Action onCancelAction)
    {
        cancelAction = onCancelAction;
        confirmAction = onConfirmAction;
    }

    public void AnimateIn(Action onCompleteAction = null)
    {
        _isOpen = true;

        // Zero offsets and unit scale make the popup fill its parent before the panel animates in.
        RectTransform r = GetComponent<RectTransform>();
        r.offsetMin = Vector2.zero;
        r.offsetMax = Vector2.zero;
        r.localScale = Vector2.one;

        popupPanel.transform.localScale = Vector3.one;
        popupPanel.SetActive(true);
        AnimationFactory.AnimateInSpeechPopup(popupPanel,characterTransform,onCompleteAction);
    }

    public void AnimateOut(Action onCompleteAction = null)
    {
        _isOpen = false;
        AnimationFactory.DefaultPopUpAnimateOut(popupPanel.gameObject, onCompleteAction);
    }

    public void Clear()
    {
        if (actionOnClose != null)
        {
            actionOnClose();
            actionOnClose = null;
        }

        // Both actions are dropped and ClosePopUp removed the listeners, so SetCallBack and
        // AddListeners must be called again before the next showing.
        confirmAction = null;
        cancelAction = null;

        transform.SetParent(null);
        gameObject.SetActive(false);
    }

    public void Back()
    {
        if (!IsOpen()) return;
        OnCancelClick();
    }

    public bool IsOpen()
    {
        return _isOpen;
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
