/*
 * Map HUD that shows lives, the refill countdown, the gold balance and the mail count. SetView
 * refreshes everything once. The two-argument AddListeners subscribes to the life, timer, finance,
 * login-manager and language sources, so later changes update the view. RemoveListeners mirrors
 * it, and calling AddListeners twice without it would add each button action twice. The
 * parameterless AddListeners subscribes nothing. While the mail box or the store is open, map
 * controls are disabled through UICom and then re-enabled when the popup closes.
 */
using System;
using UIExtensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MapScreen : MonoBehaviour, UIScreenBase {

    public DropShadowText lifeTimeText;
    public DropShadowText lifeNumberText;
    public GameObject plusIcon;
    public RectTransform lifeBackground;
    public Button MailButton;
    public Button SettingsButton;
    public Button lifeButton;
    public MapBalance balance;
    public MailIndecator mailIndecator;

    public void AddListeners() {
    }

    void Awake() {
    }

    public void SetView() {
        UpdateView();
        UpdateMailIndecator();
        UpdateTime(Locator.GetLife().GetTimeToFull());
    }

    private void UpdateMailIndecator() {
        FacebookManager facebookManager = Locator.GetFacebookManager();
        // The indicator gets the number of received requests and hides itself when that number is
        // zero.
        this.mailIndecator.SetView(facebookManager.GetAllReceivedRequests().Count);
    }

    void OnApplicationPause(bool pauseStatus) {
    }

    public void UpdateView() {
        Life life = Locator.GetLife();
        int currentLives = life.GetCurrentLives();
        int maxLives = life.GetMaxLives();
        lifeNumberText.text = currentLives.ToString();
        // The plus icon shows whenever current lives differ from the maximum.
        plusIcon.SetActive(!(currentLives == maxLives));
        OnBalanceUpdate(Locator.GetFinance().GetBalance());
    }

    /// <summary>
    /// The caller supplies the settings and heart actions; this overload is the one that wires up
    /// every event source.
    /// </summary>
    public void AddListeners(UnityAction settingsClickAction, UnityAction onHearthClick) {
        MailButton.onClick.AddListener(onMailButtonClick);
        SettingsButton.onClick.AddListener(settingsClickAction);
        lifeButton.onClick.AddListener(onHearthClick);
        Locator.GetLife().AddLifeListener(OnLifeChange);
        Locator.GetLife().AddTimeListener(OnTimeChange);
        Locator.GetFinance().AddBalanceUpdateListener(OnBalanceUpdate);
        Locator.GetFacebookManager().AddFacebookListener(OnFacebookEvent);
        Locator.GetSettings().AddLanguageListener(OnLanguageChange);
        balance.gameObject.GetComponent<Button>().onClick.AddListener(onBalanceClick);
    }

    public void RemoveListeners() {
        MailButton.onClick.RemoveAllListeners();
        SettingsButton.onClick.RemoveAllListeners();
        lifeButton.onClick.RemoveAllListeners();
        Locator.GetLife().RemoveLifeListener(OnLifeChange);
        Locator.GetLife().RemoveTimeListener(OnTimeChange);
        Locator.GetFinance().RemoveBalanceUpdateListener(OnBalanceUpdate);
        Locator.GetFacebookManager().RemoveFacebookListener(OnFacebookEvent);
        Locator.GetSettings().RemoveLanguageListener(OnLanguageChange);
        balance.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    private void OnFacebookEvent(FacebookEvent facebookEvent) {
        // Only request or friend updates can change the mail count, so any other event is ignored.
        if (facebookEvent == FacebookEvent.REQUESTS_UPDATED || facebookEvent == FacebookEvent.FRIENDS_UPDATED) {
            this.UpdateMailIndecator();
        }
    }

    void OnLanguageChange(Language obj) {
        // The label is rebuilt because the lives-full text is localized.
        UpdateTime(Locator.GetLife().GetTimeToFull());
    }

    void onBalanceClick() {
        UICom.NotifyGame(UIEvent.MAP_DISABLE_CONTROLS);

        // When the store closes, the map is notified through CloseBackGroundWithMapNotify and the
        // popup history is switched to null.
        PopupController.Instance.OpenStore(delegate {
            PopupController.Instance.CloseBackGroundWithMapNotify();
            PopupController.Instance.SwitchPopUpHistory(null);
        });
    }

    void OnBalanceUpdate(int value) {
        balance.SetBalance(value);
    }

    void onMailButtonClick() {
        // Clearing the mail button prevents repeated opens while the box is up, and OnMailBoxClose
        // re-adds it.
        MailButton.onClick.RemoveAllListeners();
        PopupController.Instance.OpenMailBox(OnMailBoxClose);
        UICom.NotifyGame(UIEvent.MAP_DISABLE_CONTROLS);
    }

    void OnMailBoxClose() {
        UICom.NotifyGame(UIEvent.MAP_ENABLE_CONTROLS);
        MailButton.onClick.AddListener(onMailButtonClick);
        UpdateMailIndecator();
    }

    void OnTimeChange(int timeLeft) {
        this.UpdateTime(timeLeft);
    }

    void UpdateTime(int timeLeft) {
        // Zero means lives are full, so a localized label replaces "00:00".
        if (timeLeft == 0) {
            this.lifeTimeText.text = Locator.GetLocalization().GetString(Dict.UI_MAP_LIFE_FULL);
            this.UpdateLifeBackground();
            return;
        }

        // timeLeft is treated as seconds. Integer division already floors, so 125 gives 2 minutes
        // and 5 seconds, shown as "02:05"; D2 pads to two digits, and more than 99 minutes prints
        // extra digits.
        int minutes = Mathf.FloorToInt(timeLeft / 60);
        int seconds = Mathf.FloorToInt(timeLeft - minutes * 60);
        string timeLabel = string.Format("{0:D2}:{1:D2}", minutes, seconds);
        this.lifeTimeText.text = timeLabel;
        this.UpdateLifeBackground();
    }

    void UpdateLifeBackground() {
        lifeTimeText.SetLayoutHorizontal();
        var transform = this.lifeTimeText.GetComponent<RectTransform>();
        // The background width is the text's x offset plus its width plus 20 of padding; for
        // example, x 30 and width 50 give 100.
        this.lifeBackground.SetWidth(transform.localPosition.x + transform.GetWidth() + 20);
    }

    void OnLifeChange(int currentLife) {
        // A change in lives redraws the whole view, which also re-reads the gold balance.
        UpdateView();
    }
}
