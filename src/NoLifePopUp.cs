/*
 * Popup shown when the player runs out of lives, offering to refill them or to dismiss. SetView
 * caches the background's Button, which SetCallbacks then wires along with OK and Fill, so SetView
 * must come first. Both choices remove all listeners and animate out, and Clear runs closeAction
 * once and destroys the popup through PopupFactory.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoLifePopUp : PopUpBase, IPopUp {

    public GameObject BackgroundGO;
    public Button FillLifeButton;
    public Button OkButton;
    public GameObject PopUpPanel;

    Button backgroundButton;
    public UnityEngine.Events.UnityAction closeAction;

    public void AnimateIn(System.Action onCompleteAction = null) {
        AnimationFactory.DefaultPopUpAnimateIn(PopUpPanel, onCompleteAction);
    }

    public void AnimateOut(System.Action onCompleteAction = null) {
        AnimationFactory.DefaultPopUpAnimateOut(PopUpPanel, onCompleteAction);
    }

    public void Clear() {
        if (closeAction != null)
            closeAction();
        closeAction = null;
        backgroundButton = null;
		transform.SetParent (null);
        PopupFactory.DestroyPopup(this);
    }
    public void Back() {
        
    }

    public bool IsOpen() {
        return false;
    }

    public void SetView() {
        backgroundButton = BackgroundGO.GetComponent<Button>();
    }

    public void SetCallbacks(UnityEngine.Events.UnityAction closeClickAction) {
        closeAction = closeClickAction;
        OkButton.onClick.AddListener(OnCloseClick);
        // backgroundButton is null until SetView has run.
        backgroundButton.onClick.AddListener(OnCloseClick);
        FillLifeButton.onClick.AddListener(OnFillLifeClick);
    }

    private void OnFillLifeClick() {
        // Lives are filled before closing, and closeAction still runs afterwards in Clear.
        Locator.GetLife().Fill();
        ClosePopup();
    }

    private void OnCloseClick() {
        ClosePopup();
    }

    private void ClosePopup() {
        OkButton.onClick.RemoveAllListeners();
        backgroundButton.onClick.RemoveAllListeners();
        FillLifeButton.onClick.RemoveAllListeners();
        AnimateOut(Clear);
    }

	string IPopUp.GetPopupName () {
		return GetPopupName ();
	}

	void IPopUp.SetPopupName (string value) {
		SetPopupName (value);
	}
}
