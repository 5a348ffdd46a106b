/*
 * A one-button pop-up whose callback runs in one of two ways. When not blocking, the button
 * animates the panel out, and Clear then invokes the callback and destroys the pop-up. When
 * blocking, the button invokes the callback directly and leaves the pop-up open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SingleButtonPopUp : PopUpBase, IPopUp {

    bool isBlocking;
    System.Action buttonPressed;

    public Button singleButton;

    #region IPopUp implementation
    public void AnimateIn (Action onCompleteAction = null)
	{
		// The panel is found by the child name PopUpPanel on every call, so that child must exist.
		AnimationFactory.DefaultPopUpAnimateIn (transform.FindChild("PopUpPanel").gameObject, onCompleteAction);
	}

	public void AnimateOut (Action onCompleteAction = null)
	{
		AnimationFactory.DefaultPopUpAnimateOut (transform.FindChild("PopUpPanel").gameObject, onCompleteAction);
	}

	public void Clear ()
	{
		if (buttonPressed != null) {
            buttonPressed();
        }
        buttonPressed = null;

        transform.SetParent(null);
        PopupFactory.DestroyPopup(this);
	}

	public void Back ()
	{

	}

	public bool IsOpen ()
	{
        return false;
	}
	#endregion

    void Start () {
        singleButton.onClick.AddListener(OnButtonClick);
    }

    void OnButtonClick () {
        // Blocking mode calls buttonPressed with no null check, so SetCallBack must have supplied
        // a callback first.
        if (isBlocking) {
            buttonPressed();
        }else{
            ClosePopUp();
        }
    }

    void ClosePopUp () {
        singleButton.onClick.RemoveAllListeners();
        AnimateOut(Clear);
    }

    public void SetCallBack (Action onButtonPressed, bool blocking = false) {
        isBlocking = blocking;
        buttonPressed = onButtonPressed;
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
