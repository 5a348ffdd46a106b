/*
 * Speech-bubble single-button pop-up. It animates the panel together with a character transform,
 * tracks whether it is open, and lets the back key close it unless it is blocking. Closing removes
 * the button listeners and animates out; Clear then runs the callback and destroys the pop-up. In
 * blocking mode the button only invokes the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SingleButtonSpeechPopUp : PopUpBase, IPopUp {

    bool isBlocking;
    System.Action buttonPressed;
    /// <summary>
    /// Set true by AnimateIn and false by AnimateOut, so Back does nothing before the pop-up
    /// animates in or once it starts closing.
    /// </summary>
    bool _isOpen;

    public Button singleButton;
    public GameObject popupPanel;
    public RectTransform characterTransform;
    public Text textfield;

    #region IPopUp implementation
    public void AnimateIn (Action onCompleteAction = null)
    {
        _isOpen = true;
        AnimationFactory.AnimateInSpeechPopup(popupPanel, characterTransform, onCompleteAction);
    }

    public void AnimateOut (Action onCompleteAction = null)
    {
        _isOpen = false;
        AnimationFactory.AnimateOutSpeechPopup(popupPanel, characterTransform, onCompleteAction);
    }

    public void Clear ()
    {
        if (buttonPressed != null) {
            buttonPressed ();
        }
        buttonPressed = null;

        transform.SetParent (null);
        PopupFactory.DestroyPopup (this);
    }

    public void Back ()
    {
        if (IsOpen () && !isBlocking) {
            ClosePopUp ();
        }
    }

    public bool IsOpen ()
    {
        return _isOpen;
    }
    #endregion

    void Start ()
    {
        singleButton.onClick.AddListener (OnButtonClick);
    }

    void OnButtonClick ()
    {
        if (isBlocking) {
            buttonPressed ();
        } else {
            ClosePopUp ();
        }
    }

    void ClosePopUp ()
    {
        singleButton.onClick.RemoveAllListeners ();
        AnimateOut (Clear);
    }

    public void SetCallBack (Action onButtonPressed, bool blocking = false)
    {
        isBlocking = blocking;
        buttonPressed = onButtonPressed;
    }

    public void SetButtonText(string localizationKey)
    {
        // Only stores the key on the button's UICommonButtonBehavior, so the button must carry
        // that component.
        UICommonButtonBehavior commonButtonBehavior = singleButton.GetComponent<UICommonButtonBehavior>();
        commonButtonBehavior.localizationKey = localizationKey;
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
