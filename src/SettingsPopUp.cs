/*
 * A settings pop-up with two layouts, one for the map and one for in-game, that toggles sound,
 * music and notification settings, opens other pop-ups and handles Facebook login and logout. The
 * caller is expected to call SetCallBacks, SetState and AddListeners, then AnimateIn. Every way of
 * closing goes through ClosePopUp, which unhooks all listeners and then animates out with Clear as
 * the completion callback. Clear runs the stored close callbacks, drops them and destroys the
 * pop-up. The navigation buttons only choose which stored callback Clear runs after the
 * out-animation ends.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class SettingsPopUp : PopUpBase, IPopUp
{
    public enum SettingsViewType
    {
        Map,
        InGame
    }

    /// <summary>
    /// Set by the retry, map or home button just before closing. Clear runs it after
    /// onPopUpCloseAction, so the chosen navigation happens once the pop-up has finished animating
    /// out.
    /// </summary>
    public Action actionOnClose;
    public Button backToMapButton;
    public Button closeButton;
    public Button mapCloseButton;
    public Button connectButton;
    public Button homeButton;
	public Button langButton;
    public Button feedbackButton;
	public Button creditsButton;
    public SelectableButtonBehavior lifeNotifButton;
    public Button logOutButton;
    public SelectableButtonBehavior musicButton;
    public SelectableButtonBehavior notifButton;
    public Action onPopUpCloseAction;
    public Button retryButton;
    public Button achiveButton;
    public SelectableButtonBehavior sfxButton;
	public GameObject mapPanel;
	public GameObject panel;
	    
    private Action toHomeAction;
    private Action toMapAction;
    private Action toRetryAction;
    public GameObject rewardIcon;
    public Text rewardText;
    /// <summary>
    /// Becomes true when the in-animation starts and false when the out-animation starts. This lets
    /// Back ignore presses while the pop-up is already leaving.
    /// </summary>
    private bool _isOpen = false;

    public void AnimateIn(Action onAnimationComplete = null)
    {
        _isOpen = true;
        AnimationFactory.AnimateInFromTop(GetComponent<RectTransform>(), onAnimationComplete, 0f);
    }

    public void AnimateOut(Action onAnimationComplete = null)
    {
        _isOpen = false;
        AnimationFactory.AnimateOutToTop(transform, onAnimationComplete, 0f);
    }

    /// <summary>
    /// Called as the AnimateOut completion callback. Each callback is nulled after it runs so it
    /// fires at most once. The pop-up is detached from its parent before it is handed to
    /// PopupFactory for destruction.
    /// </summary>
    public void Clear()
    {
        PopupController.Instance.SwitchPopUpHistory(null);
        if (onPopUpCloseAction != null)
        {
            onPopUpCloseAction();
            onPopUpCloseAction = null;
        }
        if (actionOnClose != null)
        {
            actionOnClose();
            actionOnClose = null;
        }
        toMapAction = null;
        toHomeAction = null;
        toRetryAction = null;
        transform.SetParent(null);
        PopupFactory.DestroyPopup(this);
    }

    public void Back()
    {
        // Back does nothing while a loading pop-up is open, which blocks closing during a Facebook
        // login.
        if (IsOpen() && PopupController.Instance.IsLoadingOpen() == false)
        {
            ClosePopUp();
        }
    }

    public bool IsOpen()
    {
        return _isOpen;
    }

    /// <summary>
    /// isMap true shows the map buttons and mapPanel. False shows retry, back-to-map and panel
    /// instead. In-game, both Facebook buttons are hidden no matter what the login state is.
    /// </summary>
    public void SetState(bool isMap)
    {
		bool isPuzzle = !isMap;
        homeButton.gameObject.SetActive(isMap);
        feedbackButton.gameObject.SetActive(isMap);
        lifeNotifButton.gameObject.SetActive(isMap);
        notifButton.gameObject.SetActive(isMap);
        langButton.gameObject.SetActive(isMap);
        creditsButton.gameObject.SetActive(isMap);
		achiveButton.gameObject.SetActive(isMap);
        mapCloseButton.gameObject.SetActive(isMap);

        backToMapButton.gameObject.SetActive(isPuzzle);
        retryButton.gameObject.SetActive(isPuzzle);

        mapPanel.SetActive(isMap);
        panel.SetActive(isMap == false);

        UpdateButtonStates();
        if(isMap) {
            UpdateFacebookButtonState();
        } else {
            connectButton.gameObject.SetActive(false);
            logOutButton.gameObject.SetActive(false);
        }

        // The layout is picked by the enum name as a string, so SetLayout receives "Map" or
        // "InGame".
        SettingsViewType viewType = isMap ? SettingsViewType.Map : SettingsViewType.InGame;
        GetComponent<LayoutSetter>().SetLayout(viewType.ToString());
        rewardText.text = Locator.GetFinance().GetCost(Item.FACEBOOK_REWARD).ToString();
		UpdateLanguage();
    }

    /// <summary>
    /// Only stores the actions. None of them runs until Clear, and map, home and retry run only if
    /// their button was the one that closed the pop-up.
    /// </summary>
    public void SetCallBacks(Action popUpClosed, Action mapClick, Action homeClick, Action retryClick)
    {
        toMapAction = mapClick;
        toHomeAction = homeClick;
        toRetryAction = retryClick;
        onPopUpCloseAction = popUpClosed;
    }

    /// <summary>
    /// Each listener added here must be removed by RemoveListeners before the pop-up is destroyed.
    /// The Facebook and language listeners sit on long-lived Locator services and would otherwise
    /// keep calling into the destroyed pop-up.
    /// </summary>
    public void AddListeners()
    {
        sfxButton.GetComponent<Button>().onClick.AddListener(OnSfxClick);
        notifButton.GetComponent<Button>().onClick.AddListener(OnNotifClick);
        lifeNotifButton.GetComponent<Button>().onClick.AddListener(OnLifeNotifClick);
        musicButton.GetComponent<Button>().onClick.AddListener(OnMusicClick);
        homeButton.onClick.AddListener(OnHomeButtonClick);
        feedbackButton.onClick.AddListener(OnFeedbackClick);
        backToMapButton.onClick.AddListener(OnBackToMapClick);
        retryButton.onClick.AddListener(OnRetryClick);
        closeButton.onClick.AddListener(OnCloseClick);
        mapCloseButton.onClick.AddListener(OnCloseClick);
        langButton.onClick.AddListener(OnLangSelectClick);
        creditsButton.onClick.AddListener(OnCreditsClick);
        achiveButton.onClick.AddListener(OnAchivementClick);

        AddFacebookButtonListeners();
        Locator.GetFacebookManager().AddFacebookListener(OnFacebookEvent);
		Locator.GetSettings().AddLanguageListener(SetLanguage);
    }

    private void OnCreditsClick()
    {
        PopupController.Instance.OpenCredits();
    }

    private void OnFeedbackClick()
    {
        string subject = "1010!%20World%20Support";
        string body = "Type%20your%20message%20here:";
        // The subject and body are added to the mailto URL as given, with no escaping done here.
        Application.OpenURL("mailto:support@studio.example?subject=" + subject + "&body=" + body);
    }

    private void SetLanguage(Language lang)
    {
    }

    private void UpdateLanguage()
    {
    }

    private void OnLangSelectClick()
    {
        PopupController.Instance.OpenLanguageSelect();
    }

    /// <summary>
    /// Listeners are removed before the out-animation starts, so a second click during the
    /// animation cannot queue another close.
    /// </summary>
    private void ClosePopUp()
    {
        RemoveListeners();
        AnimateOut(Clear);
    }

    public void RemoveListeners()
    {
        sfxButton.GetComponent<Button>().onClick.RemoveAllListeners();
        notifButton.GetComponent<Button>().onClick.RemoveAllListeners();
        lifeNotifButton.GetComponent<Button>().onClick.RemoveAllListeners();
        musicButton.GetComponent<Button>().onClick.RemoveAllListeners();
        homeButton.onClick.RemoveAllListeners();
        backToMapButton.onClick.RemoveAllListeners();
        retryButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        mapCloseButton.onClick.RemoveAllListeners();
        langButton.onClick.RemoveAllListeners();
        creditsButton.onClick.RemoveAllListeners();
        achiveButton.onClick.RemoveAllListeners();

        RemoveFacebookButtonListeners();
        Locator.GetFacebookManager().RemoveFacebookListener(OnFacebookEvent);
		Locator.GetSettings().RemoveLanguageListener(SetLanguage);    
    }

    /// <summary>
    /// Each button is set to the opposite of its setting. For example, music on (true) gives
    /// SetSelected(false), so a selected button stands for a setting that is off.
    /// </summary>
    public void UpdateButtonStates()
    {
        Settings settings = Locator.GetSettings();
		sfxButton.SetSelected(!settings.GetCurrentSFXState());
		musicButton.SetSelected(!settings.GetCurrentMusicState());
		notifButton.SetSelected(!settings.GetCurrentDayNotificationsState());
        lifeNotifButton.SetSelected(!settings.GetCurrentLifeNotificationsState());
	}

    private void OnCloseClick()
    {
        ClosePopUp();
    }

    /// <summary>
    /// Retry, back-to-map and home differ only in which stored callback they put into actionOnClose
    /// before the shared close path.
    /// </summary>
    private void OnRetryClick()
    {
        actionOnClose = toRetryAction;
        ClosePopUp();
    }

    private void OnBackToMapClick()
    {
        actionOnClose = toMapAction;
        ClosePopUp();
    }

    private void OnHomeButtonClick()
    {
        actionOnClose = toHomeAction;
        ClosePopUp();
    }

    private void OnAchivementClick()
    {
        Locator.GetPlatformServices().ShowAchievements();
    }

    /// <summary>
    /// The toggle handlers pass the button's current selection straight to Settings and do no
    /// inversion themselves.
    /// </summary>
    private void OnMusicClick()
    {
        Locator.GetSettings().SetCurrentMusicState(musicButton.GetSelection());
    }

    private void OnLifeNotifClick()
    {
        Locator.GetSettings().SetCurrentLifeNotificationsState(lifeNotifButton.GetSelection());
    }

    private void OnNotifClick()
    {
        Locator.GetSettings().SetCurrentDayNotificationsState(notifButton.GetSelection());
    }

    private void OnSfxClick()
    {
        Locator.GetSettings().SetCurrentSFXState(sfxButton.GetSelection());
    }

    private void SwitchSelection(StyleButton styleButton)
    {
        styleButton.SetSelection(!styleButton.GetSelection());
    }

    //facebook
    private void UpdateFacebookButtonState()
    {
        bool isLoggedIn = Locator.GetFacebookManager().IsLoggedIn();

        connectButton.gameObject.SetActive(!isLoggedIn);
        logOutButton.gameObject.SetActive(isLoggedIn);

        if (Locator.GetDB().HasKey(UIConstant.IS_REWARDED_FOR_FACEBOOK_KEY))
        {
            rewardIcon.SetActive(!Locator.GetDB().GetBool(UIConstant.IS_REWARDED_FOR_FACEBOOK_KEY, true));
        }
    }

    private void AddFacebookButtonListeners()
    {
        connectButton.onClick.AddListener(OnFacebookConnectClick);
        logOutButton.onClick.AddListener(OnFacebookLogOutClick);
    }

    private void OnFacebookLogOutClick()
    {
        // The button listeners are removed so repeated taps cannot start a second logout. They are
        // added back when OnFacebookEvent receives LOGOUT.
        RemoveFacebookButtonListeners();
        Locator.GetFacebookManager().Logout();
    }

    private void OnFacebookConnectClick()
    {
        // The connect and logout listeners are removed and a loading pop-up is opened before
        // calling Login. Together these block a second login attempt until the callback answers.
        RemoveFacebookButtonListeners();
        PopupController.Instance.OpenLoading();
        Locator.GetFacebookManager().Login(delegate (FacebookEvent facebookEvent)
        {
            if (facebookEvent == FacebookEvent.LOGIN_SUCCESSFUL)
            {
                // On success the settings pop-up closes first, then the loading pop-up.
                ClosePopUp();
                PopupController.Instance.CloseLoading();
            }
            if (facebookEvent == FacebookEvent.LOGIN_FAILED)
            {
                // On failure the buttons are restored and their listeners added back before the
                // pop-up closes and an error pop-up opens with an empty callback.
                PopupController.Instance.CloseLoading();
                UpdateFacebookButtonState();
                AddFacebookButtonListeners();
                ClosePopUp();
                PopupController.Instance.OpenErrorPopUp(delegate () {
                });
            }
        });
    }

    private void RemoveFacebookButtonListeners()
    {
        connectButton.onClick.RemoveAllListeners();
        logOutButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Only LOGOUT is handled here. It undoes the lockout set by OnFacebookLogOutClick and closes
    /// any loading pop-up.
    /// </summary>
    private void OnFacebookEvent(FacebookEvent e)
    {
        if (e == FacebookEvent.LOGOUT)
        {
            UpdateFacebookButtonState();
            AddFacebookButtonListeners();
            PopupController.Instance.CloseLoading();
        }
    }

    /// <summary>
    /// The explicit IPopUp members forward to the methods of the same name that the class inherits.
    /// </summary>
    string IPopUp.GetPopupName() {return GetPopupName();}
    void IPopUp.SetPopupName(string value) {SetPopupName(value);}
}
