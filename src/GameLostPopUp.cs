/*
 * Shows the level-lost result: a header chosen from the game-over reason, a lost-life line hidden
 * on level 1, the level scoreboard and the goal view. SetView fills it and SetCallBacks wires OK
 * and Retry. Each button picks the callback to run on close, removes listeners and animates out.
 * Clear then resets the pop-up history, runs that callback, clears the goal view and deactivates
 * the object. Back acts like OK while the pop-up is open and no loading overlay shows.
 */
using System;
using static Board;
using System.Collections.Generic;
using UIExtensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameLostPopUp : PopUpBase, IPopUp
{
    public Text LostLifeTextField;
    public Button OkButton;
    public Text PopUpHeaderTextField;
    public GameObject PopUpPanel;
    public Button RetryButton;

    private UnityAction actionOnClose;
    public GameLostGoalView goalView;
    private UnityAction okCallback;

    private UnityAction retryCallback;
    public FacebookScoreboard scoreboard;

    private bool _isOpen;

    public void AnimateIn(Action onCompleteAction = null)
    {
        _isOpen = true;
        AnimationFactory.DefaultPopUpAnimateIn(PopUpPanel, delegate
        {
            if (onCompleteAction != null)
            {
                onCompleteAction();
            }
            // Goals animate in only after the panel has finished appearing.
            goalView.AnimateIn();
        });
    }

    public void AnimateOut(Action onCompleteAction = null)
    {
        _isOpen = false;
        // The root is reset to fill its parent at scale one before the panel animates out.
        RectTransform trans = GetComponent<RectTransform>();
        trans.offsetMin = Vector2.zero;
        trans.offsetMax = Vector2.zero;
        trans.localScale = Vector2.one;
        AnimationFactory.DefaultPopUpAnimateOut(PopUpPanel, onCompleteAction);
    }

    public void Clear()
    {
        PopupController.Instance.SwitchPopUpHistory(null);
        if (actionOnClose != null)
        {
            actionOnClose();
        }
        goalView.Clear();
        actionOnClose = null;
        okCallback = null;
        retryCallback = null;
        transform.SetParent(null);
        
        this.gameObject.SetActive(false);
    }

    public void Back()
    {
        if (IsOpen() && !PopupController.Instance.IsLoadingOpen())
        {
            OnOkClick();
        }
    }

    public bool IsOpen()
    {
        return _isOpen;
    }

    private void Start()
    {
    }

    public void SetView(int levelId, LevelData levelData, IDictionary<string, object> dictionary)
    {
        Localization localization = Locator.GetLocalization();
        LostLifeTextField.text = localization.GetString(Dict.UI_YOULOSTALIFE);
        LostLifeTextField.gameObject.SetActive( levelId != 1 );
        // The reason is stored in the dictionary as an int and cast to the enum; any reason other
        // than the two named ones gets the generic lost header.
        GameOverReason reason = (GameOverReason)((int)dictionary[ "reason" ]);
        if (reason == GameOverReason.NoMovesLeft)
        {
            PopUpHeaderTextField.text = localization.GetString(Dict.UI_LEVEL_LOST_NOMOVESLEFT);
        }
        else if (reason == GameOverReason.NoValidMove)
        {
            PopUpHeaderTextField.text = localization.GetString(Dict.UI_LEVEL_LOST_NOVALIDMOVES);
        }
        else
        {
            PopUpHeaderTextField.text = localization.GetString(Dict.UI_LEVEL_LOST);
        }
        scoreboard.StartViewForLevel(levelId);
        // The dictionary must also hold a goals list of result dictionaries, which the goal view
        // uses to mark each goal done.
        goalView.SetGoal((levelData).goal.modes, (List<Dictionary<string,object>>)dictionary["goals"]);
    }

    public void SetCallBacks(UnityAction okCallback, UnityAction retryCallback)
    {
        this.okCallback = okCallback;
        this.retryCallback = retryCallback;
        OkButton.onClick.AddListener(OnOkClick);
        RetryButton.onClick.AddListener(OnRetryClick);
    }

    private void OnRetryClick()
    {
        actionOnClose = retryCallback;
        ClosePopup();
    }

    private void OnOkClick()
    {
        actionOnClose = okCallback;
        ClosePopup();
    }

    private void ClosePopup()
    {
        OkButton.onClick.RemoveAllListeners();
        RetryButton.onClick.RemoveAllListeners();
        AnimateOut(this.Clear);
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
