/*
 * Speech pop-up that closes itself after popUpDuration seconds, or earlier when the close button,
 * the background or the back key is used. Each close path sets isTimeUp, removes the button
 * listeners and animates out. Clear then runs the close callback and destroys the pop-up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimedSpeechPopUp : PopUpBase, IPopUp
{
    System.Action onCloseAction;
    bool _isOpen;

    public float popUpDuration = 3f;

    public GameObject popupPanel;
    public RectTransform characterTransform;
    public Button closeButton;
    public Button backgroundButton;

    float startTime;
    float endTime;
    /// <summary>
    /// Guards Update, so the timeout cannot start a second close once any close path has run.
    /// </summary>
    bool isTimeUp;

    #region IPopUp implementation
    public void AnimateIn(Action onCompleteAction = null)
    {
        _isOpen = true;
        AnimationFactory.AnimateInSpeechPopup(popupPanel, characterTransform, onCompleteAction);
    }

    public void AnimateOut(Action onCompleteAction = null)
    {
        _isOpen = false;
        AnimationFactory.AnimateOutSpeechPopup(popupPanel, characterTransform, onCompleteAction);
    }

    public void Clear()
    {
        if (onCloseAction != null)
        {
            onCloseAction();
        }
        onCloseAction = null;

        transform.SetParent(null);
        PopupFactory.DestroyPopup(this);
    }

    public void Back()
    {
        if (IsOpen())
        {
            // Closes only while open, so once AnimateOut has cleared _isOpen a repeated back press
            // is ignored.
            OnCloseClick();
        }
    }

    public bool IsOpen()
    {
        return _isOpen;
    }
    #endregion

    void Start()
    {
        // startTime serves as the running clock: Update adds deltaTime to it until it reaches
        // endTime. A start of 10 with a duration of 3 closes the pop-up once 3 seconds of frames
        // have passed.
        startTime = Time.timeSinceLevelLoad;
        endTime = startTime + popUpDuration;

        closeButton.onClick.AddListener(OnCloseClick);
        backgroundButton.onClick.AddListener(OnCloseClick);
    }

    void OnCloseClick()
    {
        isTimeUp = true;
		ClosePopUp ();
    }

    void Update()
    {
        if (isTimeUp)
        {
            return;
        }

        startTime += Time.deltaTime;

        if (startTime >= endTime)
        {
            isTimeUp = true;
			ClosePopUp ();
        }
    }

    void ClosePopUp()
    {
        closeButton.onClick.RemoveAllListeners();
        backgroundButton.onClick.RemoveAllListeners();
        AnimateOut(Clear);
    }

    public void SetCallBack(Action onClose)
    {
        onCloseAction = onClose;
    }

    #region IPopUp Explicit Implementation

    string IPopUp.GetPopupName()
    {
        return GetPopupName();
    }

    void IPopUp.SetPopupName(string value)
    {
        SetPopupName(value);
    }

    #endregion
}
