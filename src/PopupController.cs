/*
 * Runs the screen-wide popup layer. Each Open method fetches a popup object by name from
 * PopupFactory, which returns the cached instance where one exists. It then configures the popup
 * with data and callbacks, parents it under this object, starts its entry animation and records it
 * in a two-slot history. A shared background image fades in to dim the scene and block input
 * behind popups, and one of the close methods fades it out again and tells the game or the map to
 * re-enable controls. Level and map popups can be created one per frame ahead of use and destroyed
 * again in bulk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PopupController : MonoBehaviour
{
    private const string HD_POPUP_PATH = "UI/PopUp/HD/";

    public static PopupController Instance;

    public CanvasRenderer backgroundImage;
    public UIRootBase uiBase;
    /// <summary>
    /// previousPopUp and currentPopUp form a one-step history that only SwitchPopUpHistory updates.
    /// </summary>
    public IPopUp previousPopUp;
    public IPopUp currentPopUp;

    /// <summary>
    /// Non-null exactly while a loading popup is shown, so OpenLoading and CloseLoading use it as
    /// their guard and a second open or close does nothing.
    /// </summary>
    private GameObject loadingPopUp;

    /// <summary>
    /// CacheLevelPopUps creates these names ahead of use and ClearLevelPopupCache destroys them;
    /// each must match a prefab under the factory's resource path. LevelInfoPopUp is also in the
    /// map list, so both cache calls target the same cache slot.
    /// </summary>
    private readonly string[] _levelPopUpNames = {
            "GameWonPopUp",
            "LevelInfoPopUp",
            "GameLostPopUp",
            "RestartWarning",
            "NoMovesPopUp",
            "LevelCompletePopUp",
            "StartLevelPopUp"
        };

    private readonly string[] _mapPopUpNames = {
            "LevelInfoPopUp",
            "MailBoxPopUp"
        };

    private bool _isLoading;

    /// <summary>
    /// Created by CacheLevelPopUps outside the factory cache and kept inactive;
    /// ClearLevelPopupCache destroys it and resets the field to null.
    /// </summary>
    public CharacterSpeech characterSpeechCache;
    
    public bool IsLoadingOpen()
    {
        return _isLoading;
    }

    void Awake()
    {
        Instance = this;
        // Starts fully transparent so the first OpenBackGround fades in from 0.
        backgroundImage.SetAlpha(0);
    }

    public void OpenBackGround()
    {
        var target = backgroundImage.gameObject;
        // Tweens alpha from its current value to 1 over 0.28 seconds, so opening during a
        // half-done fade-out continues from the present alpha instead of jumping.
        LeanTween.value(target, backgroundImage.SetAlpha, backgroundImage.GetAlpha(), 1f, 0.28f);
        // Blocking raycasts makes the dim layer swallow clicks meant for the scene behind the
        // popup.
        backgroundImage.GetComponent<CanvasGroup>().blocksRaycasts = true;
        UICom.NotifyGame(UIEvent.GAME_DISABLE_CONTROLS);
    }

    public void CloseBackGround(bool enableBoardControls = true)
    {
        var target = backgroundImage.gameObject;
        // Stops any fade still running on the background, such as an unfinished fade-in, so only
        // the fade-out below drives alpha.
        LeanTween.cancel(target);
        // Fades to 0 over 0.16 seconds, while input is unblocked at once rather than when the fade
        // ends.
        LeanTween.value(target, backgroundImage.SetAlpha, backgroundImage.GetAlpha(), 0f, 0.16f);
        backgroundImage.GetComponent<CanvasGroup>().blocksRaycasts = false;
        // Callers that pass false keep board controls disabled after the dim layer goes.
        if(enableBoardControls)
            UICom.NotifyGame(UIEvent.GAME_ENABLE_CONTROLS);
    }

    /// <summary>
    /// Same fade-out as CloseBackGround, but it re-enables map controls instead of board controls;
    /// popups opened from the map use it as their close callback.
    /// </summary>
    public void CloseBackGroundWithMapNotify()
    {
        var target = backgroundImage.gameObject;
        LeanTween.cancel(target);
        LeanTween.value(target, backgroundImage.SetAlpha, backgroundImage.GetAlpha(), 0f, 0.16f);
        backgroundImage.GetComponent<CanvasGroup>().blocksRaycasts = false;
        UICom.NotifyGame(UIEvent.MAP_ENABLE_CONTROLS);
    }

    public void OpenLoading()
    {
        if (loadingPopUp != null)
        {
            return;
        }
        _isLoading = true;
        // Uses the factory's cached path, so the instance is stored under its name and
        // CloseLoading can destroy it by that name.
        loadingPopUp = PopupFactory.GetPopUp("LoadingPopUp");
        // Parented to the main canvas rather than to this object, unlike the other popups; false
        // keeps the prefab's local layout.
        loadingPopUp.transform.SetParent(uiBase.mainCanvas.transform, false);
    }

    public void CloseLoading()
    {
        if (loadingPopUp == null)
        {
            return;
        }
        _isLoading = false;
        // Detached first so it leaves the canvas at once, since Object.Destroy only removes the
        // object at the end of the frame.
        loadingPopUp.transform.SetParent(null);
        PopupFactory.DestroyPopup("LoadingPopUp");
        loadingPopUp = null;
    }

    /// <summary>
    /// Moves the current popup into previousPopUp and records the new one; passing null empties
    /// current and keeps the last popup as previous.
    /// </summary>
    public void SwitchPopUpHistory(IPopUp setCurrentTo)
    {
        previousPopUp = currentPopUp;
        currentPopUp = setCurrentTo;
    }

    public void CacheLevelPopUps(Action onComplete)
    {
        // The character speech prefab loads from the popup path but is instantiated directly, so
        // it bypasses the factory cache and only characterSpeechCache tracks it.
        GameObject characterSpeech = Instantiate(Resources.Load<GameObject>(PopupFactory.GetPathForSize() + "CharacterSpeech"), Vector3.zero, Quaternion.identity) as GameObject;
        characterSpeechCache = characterSpeech.GetComponent<CharacterSpeech>();
        characterSpeech.SetActive(false);
        // onComplete runs only after the coroutine has created every level popup, one per frame.
        StartCoroutine(CachePopUps(_levelPopUpNames, onComplete));
    }

    public void CacheMapPopUps(Action onComplete)
    {
        StartCoroutine(CachePopUps(_mapPopUpNames, onComplete));
    }

    public void ClearLevelPopupCache()
    {
        // DestroyPopup returns false and does nothing for names not in the cache, so repeating
        // this clear has no further effect.
        for (var i = 0; i < _levelPopUpNames.Length; i++)
        {
            PopupFactory.DestroyPopup(_levelPopUpNames[i]);
        }
        if (characterSpeechCache != null)
        {
            Destroy(characterSpeechCache.gameObject);
            characterSpeechCache = null;
        }
        // FingerTutorialPopUp is not created ahead of use, but it enters the cache through
        // GetPopUp on its first OpenFingerTutorial call, so it is cleared with the level popups.
        PopupFactory.DestroyPopup("FingerTutorialPopUp");
    }

    public void ClearMapPopupCache()
    {
        for (var i = 0; i < _mapPopUpNames.Length; i++) {
            PopupFactory.DestroyPopup (_mapPopUpNames [i]);
        }
    }

    /// <summary>
    /// Creates each named popup inactive and in the factory cache, yielding after each one to
    /// spread the work over frames; the seven level names take seven frames before onComplete runs.
    /// A name already cached has its dictionary entry replaced by the new instance.
    /// </summary>
    IEnumerator CachePopUps(string[] popupNames, Action onComplete)
    {
        for (var i = 0; i < popupNames.Length; i++)
        {
            PopupFactory.InstantiatePopup(popupNames[i]);
            yield return null;
        }
        onComplete();
    }

    /// <summary>
    /// The Open methods share one order: fetch the popup, set its view and callbacks, parent it
    /// with local layout kept, animate it in, optionally dim the background, then record it in the
    /// history. Here param must hold boxed ints under score, star and levelId; a missing key throws
    /// KeyNotFoundException and a value of another type throws InvalidCastException.
    /// </summary>
    public GameWonPopUp OpenGameWon(UnityAction mapClickAction, UnityAction retryAction, IDictionary<string, object> param)
    {
        var popUp = PopupFactory.GetPopUp("GameWonPopUp");
        var gamewonPopup = popUp.GetComponent<GameWonPopUp>();
        gamewonPopup.Init();
        gamewonPopup.SetTexts((int)param["score"], (int)param["star"], (int)param["levelId"]);
        gamewonPopup.SetCallBacks(mapClickAction, retryAction);
        popUp.transform.SetParent(transform, false);
        gamewonPopup.AnimateIn();
        OpenBackGround();
        SwitchPopUpHistory(gamewonPopup);
        return gamewonPopup;
    }

    public GatePopUp OpenGate(int levelId)
    {
        var popUp = PopupFactory.GetPopUp("GatePopUp");
        var gatePopup = popUp.GetComponent<GatePopUp>();
        // Both gate callbacks remove the dim layer and return control to the map.
        gatePopup.SetCallBacks(CloseBackGroundWithMapNotify, CloseBackGroundWithMapNotify);
        gatePopup.SetView(levelId);
        popUp.transform.SetParent(transform, false);
        gatePopup.AnimateIn();
        OpenBackGround();
        SwitchPopUpHistory(gatePopup);
        return gatePopup;
    }

    public void OpenStartLevelPopUp(int levelId, LevelData levelData, Action onCompleteClick)
    {
        var popUp = PopupFactory.GetPopUp("StartLevelPopUp");
        var startLevelPopup = popUp.GetComponent<StartLevelPopUp>();
        startLevelPopup.SetView(levelId, levelData);
        startLevelPopup.SetCallbacks(onCompleteClick);
        popUp.transform.SetParent(transform, false);
        // AddListeners is the animation's completion action, so the popup's buttons respond only
        // once the entry animation has finished.
        startLevelPopup.AnimateIn(startLevelPopup.AddListeners);
        OpenBackGround();
        SwitchPopUpHistory(startLevelPopup);
    }

    public LevelInfoPopUp OpenLevelInfoPopUp(int levelId, Action<List<Boosters.BoosterType>> playClick, Action cancelClick, Action onFacebookConnect)
    {
        var level = Locator.GetLevel().GetLevelData(levelId);
        var popUp = PopupFactory.GetPopUp("LevelInfoPopUp");
        var levelInfoPopup = popUp.GetComponent<LevelInfoPopUp>();
        levelInfoPopup.SetView(levelId, level);
        levelInfoPopup.SetCallbacks(playClick, cancelClick, onFacebookConnect);
        popUp.transform.SetParent(transform, false);
        levelInfoPopup.AnimateIn(levelInfoPopup.AddListeners);
        OpenBackGround();
        SwitchPopUpHistory(levelInfoPopup);
        return levelInfoPopup;
    }

    public void OpenGameLost(UnityAction mapClickAction, UnityAction retryClickAction, IDictionary<string, object> param)
    {
        // param must hold a boxed int under levelId, used for the level lookup and for SetView,
        // which also receives the whole dictionary.
        var level = Locator.GetLevel().GetLevelData((int)param["levelId"]);
        var popUp = PopupFactory.GetPopUp("GameLostPopUp");
        var gameLostPopup = popUp.GetComponent<GameLostPopUp>();
        gameLostPopup.SetView((int)param["levelId"], level, param);
        gameLostPopup.SetCallBacks(mapClickAction, retryClickAction);
        popUp.transform.SetParent(transform, false);
        gameLostPopup.AnimateIn();
        OpenBackGround();
        SwitchPopUpHistory(gameLostPopup);
    }

    public NoMovesPopUp OpenNoMoves(Action<Item> onGiveUpClick, Action<Item> onSecondWindClick, Action<Item> onStoreClick,
        IDictionary<string, object> param)
    {
        var popUp = PopupFactory.GetPopUp("NoMovesPopUp");
        var noMovesPopUp = popUp.GetComponent<NoMovesPopUp>();
        // The type entry must be a boxed int holding a SecondWindType value.
        noMovesPopUp.SetView((SecondWindType)(int)param["type"]);
        noMovesPopUp.SetCallBacks(onGiveUpClick, onSecondWindClick, onStoreClick);
        popUp.transform.SetParent(transform, false);
        noMovesPopUp.AnimateIn();
        // This popup leaves the dim layer as it already is and only plays a sound.
        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_SECONDWIND_POPUP);
        SwitchPopUpHistory(noMovesPopUp);
        return noMovesPopUp;
    }

    public void OpenBoosterInfo(UnityAction onCloseClick)
    {
        // Opens without touching the background, so the dim state is whatever the caller left.
        var popUp = PopupFactory.GetPopUp("BoosterInfo");
        var boosterInfoPopup = popUp.GetComponent<BoosterInfoPopUp>();
        boosterInfoPopup.SetView();
        boosterInfoPopup.SetCallBacks(onCloseClick);
        popUp.transform.SetParent(transform, false);
        boosterInfoPopup.AnimateIn();
        SwitchPopUpHistory(boosterInfoPopup);
    }

    public void OpenCredits()
    {
        var popUp = PopupFactory.GetPopUp("CreditsPanel");
        var creditsPanel = popUp.GetComponent<CreditsPanel>();
        popUp.transform.SetParent(transform, false);
        creditsPanel.show();
        SwitchPopUpHistory(creditsPanel);
    }

    public void OpenErrorPopUp(Action onCloseAction)
    {
        var popUp = PopupFactory.GetPopUp("ErrorPopUp");
        // Error, request-sent and life-full popups all use TimedSpeechPopUp and differ only by
        // prefab name and sound.
        var errorPopup = popUp.GetComponent<TimedSpeechPopUp>();
        errorPopup.SetCallBack(onCloseAction);
        popUp.transform.SetParent(transform, false);
        errorPopup.AnimateIn();
        SwitchPopUpHistory(errorPopup);
        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_CHARACTER_NEGATIVE);
    }

    public void OpenLifeRequestSent(Action onCloseAction = null)
    {
        var popUp = PopupFactory.GetPopUp("LifeRequestSentSuccess");
        var lifeRequestSentPopup = popUp.GetComponent<TimedSpeechPopUp>();
        lifeRequestSentPopup.SetCallBack(onCloseAction);
        popUp.transform.SetParent(transform, false);
        lifeRequestSentPopup.AnimateIn();
        SwitchPopUpHistory(lifeRequestSentPopup);
        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_CHARACTER_POSITIVE);
    }

    public void OpenLevelComplete(Action onCloseAction = null)
    {
        GameObject popUp = PopupFactory.GetPopUp("LevelCompletePopUp");
        LevelCompletePopUp levelCompletePopup = popUp.GetComponent<LevelCompletePopUp>();
        levelCompletePopup.SetCallBack(onCloseAction);

        popUp.transform.SetParent(transform, false);
        levelCompletePopup.AnimateIn();
        SwitchPopUpHistory(levelCompletePopup);
    }

    public void OpenUpdateGame()
    {
        var popUp = PopupFactory.GetPopUp("UpdateGame");
        var updateGamePopUp = popUp.GetComponent<UpdateGamePopUp>();
        updateGamePopUp.SetCallBack(OnUpdateClick);
        popUp.transform.SetParent(transform, false);
        updateGamePopUp.AnimateIn();
        OpenBackGround();
        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_CHARACTER_POSITIVE);
        SwitchPopUpHistory(updateGamePopUp);
    }

    void OnUpdateClick()
    {
        Application.OpenURL("market://details?id=com.brataren.tentenworld");
    }

    public void OpenSettings(bool fromMap, Action settingsClosed = null, Action mapClick = null, Action homeClick = null, Action retryClick = null)
    {
        var popUp = PopupFactory.GetPopUp("SettingsPopUp");
        var settingsPopup = popUp.GetComponent<SettingsPopUp>();
        popUp.transform.SetParent(transform, false);
        settingsPopup.SetState(fromMap);
        settingsPopup.SetCallBacks(settingsClosed, mapClick, homeClick, retryClick);
        settingsPopup.AnimateIn(settingsPopup.AddListeners);

        // From the map no dim layer is opened; inside a level it is, which also disables board
        // controls.
        if (!fromMap)
        {
            OpenBackGround();
        }

        SwitchPopUpHistory(settingsPopup);
    }

    public void OpenLanguageSelect()
    {
        var popUp = PopupFactory.GetPopUp("LanguageSelectPopUp");
        var languageSelect = popUp.GetComponent<LanguageSelect>();
        popUp.transform.SetParent(transform, false);
        languageSelect.AnimateIn();
        SwitchPopUpHistory(languageSelect);
    }

    public void OpenMailBox(Action onClose)
    {
        GameObject popUp = PopupFactory.GetPopUp("MailBoxPopUp");
        MailBox mailBoxPopUp = popUp.GetComponent<MailBox>();
        mailBoxPopUp.SetView();
        mailBoxPopUp.SetCallBack(onClose);
        popUp.transform.SetParent(transform, false);
        mailBoxPopUp.AnimateIn();
        OpenBackGround();
        SwitchPopUpHistory(mailBoxPopUp);
    }

    public void OpenFingerTutorial(Action onClose)
    {
        GameObject popUp = PopupFactory.GetPopUp("FingerTutorialPopUp");
        FingerTutorialPopUp fingerTutorialPopUp = popUp.GetComponent<FingerTutorialPopUp>();
        fingerTutorialPopUp.Init();

        popUp.transform.SetParent(transform, false);
        // Scale is reset after parenting, so the popup shows at unit scale whatever scale the
        // cached instance last had.
        popUp.transform.localScale = Vector3.one;
        fingerTutorialPopUp.AnimateIn();
        SwitchPopUpHistory(fingerTutorialPopUp);
    }

    public void OpenLifeIsFullPopUp(Action onCloseAction)
    {
        GameObject popUp = PopupFactory.GetPopUp("LifeIsFull");
        TimedSpeechPopUp lifeIsFullPopUp = popUp.GetComponent<TimedSpeechPopUp>();

        popUp.transform.SetParent(transform, false);
        lifeIsFullPopUp.SetCallBack(onCloseAction);
        lifeIsFullPopUp.AnimateIn();
        OpenBackGround();
        SwitchPopUpHistory(lifeIsFullPopUp);
    }

    public void OpenFacebookConnect(Action onCloseFacebookConnect, Action onFacebookConnectClose = null)
    {
        GameObject popUp = PopupFactory.GetPopUp("FacebookConnectPopUp");
        FacebookConnectPopUp fbConnectPopup = popUp.GetComponent<FacebookConnectPopUp>();

        popUp.transform.SetParent(transform, false);
        // With no separate second action, one action fills both callback slots.
        if (onFacebookConnectClose == null)
            fbConnectPopup.SetCallBack(onCloseFacebookConnect, onCloseFacebookConnect);
        else
            fbConnectPopup.SetCallBack(onCloseFacebookConnect, onFacebookConnectClose);
        fbConnectPopup.AnimateIn(fbConnectPopup.AddListeners);
        OpenBackGround();
        SwitchPopUpHistory(fbConnectPopup);
    }

    public void OpenRestartWarning(Action onRestartApproved, Action onRestartCanceled)
    {
        GameObject popUp = PopupFactory.GetPopUp("RestartWarning");
        YesNoChoicePopUp restartWarningPopUp = popUp.GetComponent<YesNoChoicePopUp>();

        popUp.transform.SetParent(transform, false);
        restartWarningPopUp.SetCallBack(onRestartApproved, onRestartCanceled);
        restartWarningPopUp.AnimateIn(restartWarningPopUp.AddListeners);
        OpenBackGround();
        SwitchPopUpHistory(restartWarningPopUp);
        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_CHARACTER_SPEAK);
    }

    public void OpenRefillLives(Action onCloseAction = null)
    {
        GameObject popUp = PopupFactory.GetPopUp("RefillLives");
        RefillLivesPopUp refillLivesPopUp = popUp.GetComponent<RefillLivesPopUp>();

        popUp.transform.SetParent(transform, false);
        // The buy callback is OnBuyConfirm, so the purchase is handled in this class and the popup
        // only reports the click.
        refillLivesPopUp.SetCallBack(onCloseAction, OnBuyConfirm);
        refillLivesPopUp.AnimateIn(refillLivesPopUp.AddListeners);
        OpenBackGround();
        SwitchPopUpHistory(refillLivesPopUp);
    }

    public IPopUp OpenTutorialPopUp(string tutorialText, Action onClose, string buttonLocalizationKey = "")
    {
        // Kept out of the cache, so each call makes a new instance and
        // PopupFactory.DestroyPopup(PopUpBase) destroys it directly rather than by name.
        var popUp = PopupFactory.GetPopUp("TutorialPopUp", false);
        var tutorialPopup = popUp.GetComponent<SingleButtonSpeechPopUp>();
        popUp.transform.SetParent(transform, false);
        tutorialPopup.textfield.text = tutorialText;
        tutorialPopup.SetCallBack(onClose, false);
        // The default empty key leaves the button text from the prefab.
        if(buttonLocalizationKey != string.Empty)
            tutorialPopup.SetButtonText(buttonLocalizationKey);
        tutorialPopup.AnimateIn();
        OpenBackGround();
        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_CHARACTER_POSITIVE);
        SwitchPopUpHistory(tutorialPopup);
        return tutorialPopup;
    }

    public void OpenPurchaseSuccess(Action onClose)
    {
        GameObject popUp = PopupFactory.GetPopUp("PurchaseSuccess");
        SingleButtonSpeechPopUp purchaseSuccessPopup = popUp.GetComponent<SingleButtonSpeechPopUp>();
        popUp.transform.SetParent(transform, false);
        purchaseSuccessPopup.SetCallBack(onClose, false);
        purchaseSuccessPopup.AnimateIn();
        SwitchPopUpHistory(purchaseSuccessPopup);
        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_CHARACTER_POSITIVE);
    }

    public void OpenStore(Action OnClose)
    {
        GameObject popUp = PopupFactory.GetPopUp("ShopPopUp");
        ShopPopUp shopPopup = popUp.GetComponent<ShopPopUp>();
        shopPopup.onCloseAction = OnClose;
        shopPopup.SetView();
        popUp.transform.SetParent(transform, false);
        shopPopup.AnimateIn();
        OpenBackGround();
        SwitchPopUpHistory(shopPopup);
    }

    void OnBuyLives()
    {
    }

    /// <summary>
    /// Runs when the refill popup reports a buy. With enough balance the refill is purchased and
    /// the first callback fills lives. Both callbacks remove the dim layer back to map controls
    /// and, when a level is selected, send MAPCLICK again with that level id. Without balance the
    /// store opens instead.
    /// </summary>
    void OnBuyConfirm()
    {
        if (Locator.GetFinance().HasBalanceFor(Item.LIFE_REFILL))
        {
            Locator.GetFinance().Purchase(Item.LIFE_REFILL, (() =>
            {
                Locator.GetLife().Fill();
                // -1 marks that no level is selected; with selectedLevelId 12 the dictionary sent
                // maps level to 12.
                if (uiBase.selectedLevelId != -1)
                {
                    CloseBackGroundWithMapNotify();
                    UICom.NotifyUI(GameEvent.MAPCLICK, new Dictionary<string, object> { { "level", uiBase.selectedLevelId } });
                }
                else
                {
                    CloseBackGroundWithMapNotify();
                }
            }),
            (() =>
            {
                if (uiBase.selectedLevelId != -1)
                {
                    CloseBackGroundWithMapNotify();
                    UICom.NotifyUI(GameEvent.MAPCLICK, new Dictionary<string, object> { { "level", uiBase.selectedLevelId } });
                }
                else
                {
                    CloseBackGroundWithMapNotify();
                }
            }));
        }
        else
        {
            // When the store closes, the dim layer is removed and the history's current slot is
            // cleared.
            OpenStore(() =>
            {
                CloseBackGroundWithMapNotify();
                SwitchPopUpHistory(null);
            });
        }
    }
}
