/*
 * Popup shown before a level starts, listing its goals and any move limit. SetView fills and
 * animates the goal view and disables the background button. AnimateIn only stretches the popup to
 * fill its parent, with no tween. Closing through Back, cancel or OnAnimationComplete first clears
 * the popup history entry. Clear then runs the stored close callback, clears the goal view and
 * deactivates the object.
 */
using System;
using com.brataren.audio;
using Assets.Scripts.constants;
using UnityEngine;
using UnityEngine.UI;

public class StartLevelPopUp : PopUpBase, IPopUp
{
    public GameObject BackgroundGO;
    public GoalView goalView;
    public GameObject PopUpPanel;
    public Text moveText;
    private Action actionOnClose;
    private Button backgroundButton;

    private bool _isOpen = false;

    public void AnimateIn(Action onCompleteAction = null)
    {
        _isOpen = true;

        RectTransform r = GetComponent<RectTransform>();
        // Zero offsets stretch the rect to its anchors, and scale is reset to 1.
        r.offsetMin = Vector2.zero;
        r.offsetMax = Vector2.zero;
        r.localScale = Vector2.one;

        if (onCompleteAction != null) onCompleteAction();
    }

    public void AnimateOut(Action onCompleteAction = null)
    {
        _isOpen = false;

        if (onCompleteAction != null) onCompleteAction();
    }

    public void Clear()
    {
        // The callback from SetCallbacks runs here, then is dropped, so a later Clear does not run
        // it again.
        if (actionOnClose != null) actionOnClose();
        goalView.Clear();
        actionOnClose = null;
        backgroundButton = null;

        transform.SetParent(null);
        gameObject.SetActive(false);
    }

    public void Back()
    {
        // Back is ignored while the popup is closed or while the loading popup is open.
        if (!IsOpen() || PopupController.Instance.IsLoadingOpen()) return;
        OnCancelClick();
    }

    public bool IsOpen()
    {
        return _isOpen;
    }

    private void Start()
    {

    }

    public void SetView(int levelId, LevelData levelData)
    {
        backgroundButton = BackgroundGO.GetComponent<Button>();
        backgroundButton.interactable = false;

        goalView.SetGoal(levelData.goal.modes);
        goalView.AnimateIn();

        Localization localiztion = Locator.GetLocalization();

        if (levelData.move != -1)
        {
            // A move value of -1 means no move limit, so the line is hidden; otherwise the count
            // fills the localized template.
            moveText.text = localiztion.GetString(Dict.UI_GOAL_IN_NUMBER_MOVES, levelData.move.ToString());
            moveText.gameObject.SetActive(true);
        }
        else
        {
            moveText.gameObject.SetActive(false);
        }

    }

    void ClosePopup()
    {
        PopupController.Instance.SwitchPopUpHistory(null);
        // AnimateOut here calls its completion at once, so Clear runs immediately, in the same
        // call.
        AnimateOut(Clear);
    }

    public void SetCallbacks(Action onComplete)
    {
        actionOnClose = onComplete;
    }

    public void AddListeners()
    {

    }

    private void OnCancelClick()
    {
        ClosePopup();
    }

    public void OnAnimationComplete()
    {
        ClosePopup();
    }

    public void OnPanelOpen()
    {
    }

    public void OnPanelDisappear()
    {
        Locator.GetAudio().PlayEffect(Effect.SFX_POPUP_APPEAR);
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
