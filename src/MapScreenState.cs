/*
 * Drives the map screen while it is the active UI state. On entry it shows the map and wires the
 * settings and heart buttons. It then either sends a pending level-progress notice to the game for
 * a gated or targeted current level, shows a one-time connect popup, or just finishes. Map clicks
 * open a level info popup whose play callback checks lives and booster balance, buys boosters and
 * moves the state machine to Loading, or detours through the store. Shared selections live on
 * stateMachine.uiBase (selectedLevelId, targetLevelId, selectedBoosters), with -1 meaning none.
 */
using System;
using System.Collections.Generic;
using Boosters;
using com.brataren.gating;
using com.brataren.mga.common.log;
using UnityEngine;

public class MapScreenState : UIScreenState
{
    /// <summary>
    /// The most recently opened level info popup; kept so a repeated map click while it is open is
    /// ignored, and so OnLevelInfoFacebookConnect can close it.
    /// </summary>
    private LevelInfoPopUp levelInfoPopUp;

    public MapScreenState(Type stateType) : base(stateType)
    {
    }

    public override void Enter(UIRootBase uiBase)
    {
        base.Enter(uiBase);
        uiBase.mapScreen.gameObject.SetActive(true);
        uiBase.mapScreen.SetView();

        uiBase.mapScreen.AddListeners(OnSettigsClick, OnHeartClick);


        // Evaluated before any branch below runs, because the connect branch writes the shown flag
        // that this check looks for.
        var isFacebookConnectLocation = IsFacebookConnectLocation();
        var gating = Locator.GetGating();
        var currentLevel = Locator.GetLevelProgress().GetCurrentLevel();
        // A gate blocks the current level unless it is ungated or already unlocked, and a STARS
        // unlock is attempted. When the target is the current level or there is no target, the
        // gate result goes to the game: isGate is true if the gate stayed closed and false if it
        // opened. Otherwise control falls through to the checks below.
        if (IsGatingLocation(currentLevel))
        {
            var gateOpened = gating.RequestOpenGate(currentLevel, GateUnlockMethod.STARS);
            if (!gateOpened && (PlayerIsOnCurrentLevel() || stateMachine.uiBase.targetLevelId == -1))
            {
                // Complete runs before the notification so this state is already the machine's
                // currentState, the only state that game events are forwarded to.
                Complete();

                // Both cases resolve to the current level: with no target it is read directly,
                // otherwise the target already equals it.
                int levelId = stateMachine.uiBase.targetLevelId == -1
                    ? Locator.GetLevelProgress().GetCurrentLevel()
                    : stateMachine.uiBase.targetLevelId;

                UICom.NotifyGame(UIEvent.MAP_LEVEL_PROGRESS, new Dictionary<string, object>
                {
                    { "level", levelId },
                    { "isGate", true }
                });

                return;
            }

            if (gateOpened && (PlayerIsOnCurrentLevel() || stateMachine.uiBase.targetLevelId == -1))
            {
                Complete();

                int levelId = stateMachine.uiBase.targetLevelId == -1
                    ? Locator.GetLevelProgress().GetCurrentLevel()
                    : stateMachine.uiBase.targetLevelId;

                UICom.NotifyGame(UIEvent.MAP_LEVEL_PROGRESS, new Dictionary<string, object>
                {
                    { "level", levelId },
                    { "isGate", false }
                });

                return;
            }
        }

        // Example: targetLevelId 12 with current level 12 and no connect popup due sends level 12
        // to the game and clears the target; with current level 11 nothing is sent here and the
        // target stays set.
        if (stateMachine.uiBase.targetLevelId != -1 &&
            !isFacebookConnectLocation &&
            PlayerIsOnCurrentLevel())
        {
            Complete();

            UICom.NotifyGame(UIEvent.MAP_LEVEL_PROGRESS, new Dictionary<string, object>
            {
                { "level", stateMachine.uiBase.targetLevelId },
                { "isGate", false }
            });

            stateMachine.uiBase.targetLevelId = -1;

            return;
        }

        // The shown flag is written and flushed before opening, so later entries skip this branch.
        // Map controls stay disabled until a popup callback re-enables them, and any target-level
        // notice is deferred to OnCloseFacebookConnect.
        if (isFacebookConnectLocation)
        {
            Locator.GetDB().SetBool(UIConstant.USER_SHOWN_FACEBOOKCONNECT, true, true);
            PopupController.Instance.OpenFacebookConnect(OnCloseFacebookConnect, OnConnectFacebook);

            UICom.NotifyGame(UIEvent.MAP_DISABLE_CONTROLS);
        }

        // Reached without any notice sent, including while the connect popup is still open.
        Complete();
    }

    private bool PlayerIsOnCurrentLevel()
    {
        return stateMachine.uiBase.targetLevelId == Locator.GetLevelProgress().GetCurrentLevel();
    }

    /// <summary>
    /// True only when no "fb_me_id" string is stored, the current level is at least the configured
    /// threshold, and the shown-flag key has never been written; only that key's presence matters,
    /// not its value.
    /// </summary>
    private bool IsFacebookConnectLocation()
    {
        return Locator.GetDB().GetString("fb_me_id", string.Empty) == string.Empty &&
               Locator.GetLevelProgress().GetCurrentLevel() >= Configurator.FACEBOOKCONNECT_POPUP_BEFORE_LEVEL &&
               !Locator.GetDB().HasKey(UIConstant.USER_SHOWN_FACEBOOKCONNECT);
    }

    private bool IsGatingLocation(int levelId)
    {
        return !Locator.GetGating().IsNotGatedOrGateUnlocked(levelId);
    }

    private void OnConnectFacebook()
    {
        UICom.NotifyGame(UIEvent.MAP_ENABLE_CONTROLS);
        PopupController.Instance.CloseBackGround(true);
    }

    /// <summary>
    /// Closing the popup sends any pending target level that Enter held back, then clears the
    /// target so it is sent only once.
    /// </summary>
    private void OnCloseFacebookConnect()
    {
        UICom.NotifyGame(UIEvent.MAP_ENABLE_CONTROLS);
        PopupController.Instance.CloseBackGround(true);

        if (stateMachine.uiBase.targetLevelId != -1)
        {
            UICom.NotifyGame(UIEvent.MAP_LEVEL_PROGRESS, new Dictionary<string, object>
            {
                { "level", stateMachine.uiBase.targetLevelId },
                { "isGate", false }
            });
            stateMachine.uiBase.targetLevelId = -1;
        }
    }

    /// <summary>
    /// Back first goes to an open popup; only with no popup open does it leave for Main, waiting
    /// for this state's exit.
    /// </summary>
    public override void OnBack()
    {
        base.OnBack();
        if (PopupController.Instance.currentPopUp != null)
        {
            PopupController.Instance.currentPopUp.Back();
        }
        else
        {
            stateMachine.SetState(Type.Main, true);
        }
    }

    public override void OnGameEvent(GameEvent e, IDictionary<string, object> param)
    {
        base.OnGameEvent(e, param);
        // Map controls are disabled on every level click and re-enabled by the popup callbacks. A
        // click while the info popup is already open returns early, so no second popup opens.
        // Without a life, the refill popup opens instead and closes through OnSettingsPopUpClose.
        if (e == GameEvent.MAPCLICK)
        {
            int levelId = (int) param["level"];
            stateMachine.uiBase.selectedLevelId = levelId;
            UICom.NotifyGame(UIEvent.MAP_DISABLE_CONTROLS);
            if (Locator.GetLife().HasLife())
            {
                if (levelInfoPopUp != null && levelInfoPopUp.IsOpen())
                {
                    return;
                }

                levelInfoPopUp = PopupController.Instance.OpenLevelInfoPopUp(levelId, PlayClickAction, OnCancelClick,
                    OnLevelInfoFacebookConnect);
            }
            else
            {
                PopupController.Instance.OpenRefillLives(OnSettingsPopUpClose);
                PopupController.Instance.OpenBackGround();
            }
        }
        else if (e == GameEvent.GATECLICK)

        {
            PopupController.Instance.OpenGate((int) param["gateId"]);
        }

        // These checks are independent of the click branches above; they toggle the whole UI's
        // interactivity through the state machine's canvas group.
        if (e == GameEvent.DISABLE_UI)
            DisableUI();
        if (e == GameEvent.ENABLE_UI)
            EnableUI();
    }

    /// <summary>
    /// Acts only once an info popup has been opened; it closes that popup and then the background,
    /// using the map-notifying variant.
    /// </summary>
    private void OnLevelInfoFacebookConnect()
    {
        if (levelInfoPopUp != null)
        {
            levelInfoPopUp.ClosePopup();
            PopupController.Instance.CloseBackGroundWithMapNotify();
        }
    }

    private void EnableUI()
    {
        stateMachine.SetUIInteractable(true);
    }

    private void DisableUI()
    {
        stateMachine.SetUIInteractable(false);
    }

    private void OnHeartClick()
    {
        var life = Locator.GetLife();
        // The refill popup opens only when lives are below the maximum, and selectedLevelId is
        // reset to -1 so no level stays selected.
        if (life.GetCurrentLives() < life.GetMaxLives())
        {
            UICom.NotifyGame(UIEvent.MAP_DISABLE_CONTROLS);
            stateMachine.uiBase.selectedLevelId = -1;
            PopupController.Instance.OpenRefillLives(OnSettingsPopUpClose);
            PopupController.Instance.OpenBackGround();
        }
    }

    private void OnCancelClick()
    {
        UICom.NotifyGame(UIEvent.MAP_ENABLE_CONTROLS);
        PopupController.Instance.CloseBackGround(true);
    }

    /// <summary>
    /// Called by the info popup's play button. With lives and an affordable booster selection, each
    /// booster is bought and the machine moves to Loading. If the selection is unaffordable, it is
    /// saved on uiBase and the store opens; OnBoosterShopClose later restores it. An empty
    /// selection sets selectedBoosters to null before loading, and with no lives the refill popup
    /// opens.
    /// </summary>
    private void PlayClickAction(List<BoosterType> selectedBoosterTypes)
    {
        if (Locator.GetLife().HasLife())
        {
            if (selectedBoosterTypes.Count > 0)
            {
                if (UserHasBalanceFor(selectedBoosterTypes))
                {
                    stateMachine.uiBase.selectedBoosters = selectedBoosterTypes;
                    for (int i = 0; i < selectedBoosterTypes.Count; ++i)
                    {
                        // Purchases run only after UserHasBalanceFor has approved the summed cost;
                        // the empty callbacks take no action on each purchase's outcome.
                        Locator.GetFinance().Purchase(ItemMap.BoosterTypeToItem[selectedBoosterTypes[i]], ()=>{}, ()=>{});
                    }

                    stateMachine.SetState(Type.Loading, true);
                    PopupController.Instance.CloseBackGround(true);
                    UICom.NotifyGame(UIEvent.MAP_ENABLE_CONTROLS);
                }
                else
                {
                    stateMachine.uiBase.selectedBoosters = selectedBoosterTypes;
                    PopupController.Instance.OpenStore(OnBoosterShopClose);
                    UICom.NotifyGame(UIEvent.MAP_DISABLE_CONTROLS);
                }
            }
            else
            {
                stateMachine.uiBase.selectedBoosters = null;
                stateMachine.SetState(Type.Loading, true);
                PopupController.Instance.CloseBackGround(true);
                UICom.NotifyGame(UIEvent.MAP_ENABLE_CONTROLS);
            }
        }
        else
        {
            PopupController.Instance.OpenRefillLives(OnSettingsPopUpClose);
            UICom.NotifyGame(UIEvent.MAP_DISABLE_CONTROLS);
        }
    }

    /// <summary>
    /// Reopens the info popup for the saved level and reapplies the saved booster selection,
    /// whether or not anything was bought.
    /// </summary>
    private void OnBoosterShopClose()
    {
        levelInfoPopUp = PopupController.Instance.OpenLevelInfoPopUp(stateMachine.uiBase.selectedLevelId, PlayClickAction,
            OnCancelClick, OnLevelInfoFacebookConnect);
        levelInfoPopUp.SetSelectedBoosters(stateMachine.uiBase.selectedBoosters);
    }

    /// <summary>
    /// Sums the cost of every selected booster and compares the total once against the balance.
    /// Example: costs 30 and 50 need at least 80, so a balance of 80 passes and 79 fails. An empty
    /// list costs 0 and passes.
    /// </summary>
    private bool UserHasBalanceFor(List<BoosterType> boosterTypes)
    {
        var finance = Locator.GetFinance();

        int boosterTypePrice = 0;
        for (int i = 0; i < boosterTypes.Count; ++i)
        {
            boosterTypePrice += finance.GetCost(ItemMap.BoosterTypeToItem[boosterTypes[i]]);
        }

        return finance.GetBalance() >= boosterTypePrice;
    }

    private void OnSettigsClick()
    {
        UICom.NotifyGame(UIEvent.MAP_DISABLE_CONTROLS);
        PopupController.Instance.OpenSettings(true, OnSettingsPopUpClose, null, OnSettingsHomeClick);
    }

    /// <summary>
    /// Shared close handler for the settings and refill-lives popups: it clears popup history,
    /// closes the background and re-enables map controls.
    /// </summary>
    private void OnSettingsPopUpClose()
    {
        PopupController.Instance.SwitchPopUpHistory(null);
        PopupController.Instance.CloseBackGround(true);
        UICom.NotifyGame(UIEvent.MAP_ENABLE_CONTROLS);
    }

    /// <summary>
    /// Popup history is cleared first; SetState then waits for this state's Exit before entering
    /// Main.
    /// </summary>
    private void OnSettingsHomeClick()
    {
        PopupController.Instance.SwitchPopUpHistory(null);
        stateMachine.SetState(Type.Main, true);
    }

    private void OnCloseNoLifeClick()
    {
        UICom.NotifyGame(UIEvent.MAP_ENABLE_CONTROLS);
        PopupController.Instance.CloseBackGround(true);
    }

    /// <summary>
    /// Exit has no animation, so Complete runs at once, letting a waiting SetState enter the next
    /// state immediately.
    /// </summary>
    public override void Exit(UIRootBase uiBase)
    {
        base.Exit(uiBase);
        uiBase.mapScreen.gameObject.SetActive(false);
        uiBase.mapScreen.RemoveListeners();
        PopupController.Instance.ClearMapPopupCache();
        Complete();
    }
}
