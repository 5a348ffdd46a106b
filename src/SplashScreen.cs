/*
 * Debug screen with a level-number field and test buttons. Play switches to the Map state,
 * animates out, then stores the typed level on uiBase and sends it to the game as a MAPCLICK
 * event. Other buttons empty or fill lives, reset the A/B test group and show its name, load scene
 * index 1, or return to Main. AnimateIn refreshes the A/B group label before sliding in. Back is
 * the only handler here that removes the listeners before leaving.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ParamsDictionary = System.Collections.Generic.Dictionary<string, object>;

public class SplashScreen : MonoBehaviour, UIScreenBase {

    public Button EditorButton;
    public InputField LevelInputField;
    public Button PlayButton;
    public Button lifeButton;
    public Button fillLifeButton;
    public Button backButton;
    public Button SettingsButton;
    public Button abGroupButton;

    public void AddListeners() {
        PlayButton.onClick.AddListener(OnPlayClick);
        SettingsButton.onClick.AddListener(OnSettingsClick);
        EditorButton.onClick.AddListener(OnEditorClick);
        abGroupButton.onClick.AddListener(OnGroupClick);
        lifeButton.onClick.AddListener(OnLifeClick);
        fillLifeButton.onClick.AddListener(OnFillLifeClick);
        backButton.onClick.AddListener(OnBackClick);
    }

    void OnBackClick() {
        RemoveListeners();
        UIStateMachine.Instance.SetState(UIScreenState.Type.Main);
    }

    void OnFillLifeClick() {
        Locator.GetLife().Fill();
    }

    void OnLifeClick() {
        var life = Locator.GetLife();
        // Spends one life per pass until HasLife reports none left.
        while (life.HasLife()) {
            life.SpendLife();
        }
    }

    public void RemoveListeners() {
        PlayButton.onClick.RemoveAllListeners();
        SettingsButton.onClick.RemoveAllListeners();
        EditorButton.onClick.RemoveAllListeners();
        abGroupButton.onClick.RemoveAllListeners();
        lifeButton.onClick.RemoveAllListeners();
        fillLifeButton.onClick.RemoveAllListeners();
        backButton.onClick.RemoveAllListeners();
    }

    private void Start() {
        SetButtonTexts();
    }

    public void SetButtonTexts() {
        this.SettingsButton.GetComponentInChildren<Text>().text = Locator.GetLocalization().GetString(Dict.UI_SETTINGS);
        this.PlayButton.GetComponentInChildren<Text>().text = Locator.GetLocalization().GetString(Dict.UI_START);
    }

    void OnGroupClick() {
        // ResetABTestGroup returns the new group name, which the button label then shows.
        SetABGroup(Locator.GetLevel().ResetABTestGroup());
    }

    private void SetABGroup(string resetAbTestGroup) {
        // The label is the Text on the button's first child, so that child must carry a Text
        // component.
        abGroupButton.transform.GetChild(0).GetComponent<Text>().text = "Current: " + resetAbTestGroup + "\nReset Test Group";
    }

    void OnEditorClick() {
        // Loads the scene at build index 1 and replaces the current scene.
        Application.LoadLevel(1);
    }

    void OnSettingsClick() {
    }

    void OnPlayClick() {
        // The state changes first, and NotifyLoadLevel runs only once the slide-out animation
        // completes.
        UIStateMachine.Instance.SetState(UIScreenState.Type.Map);
        AnimateOut(NotifyLoadLevel);
    }

    public int GetSelectedLevel() {
        // int.Parse throws FormatException on empty or non-numeric text, and OverflowException
        // when the value is beyond int range.
        return int.Parse(LevelInputField.text);
    }

    private void NotifyLoadLevel() {
        UIStateMachine.Instance.uiBase.selectedLevelId = GetSelectedLevel();
        // The level is parsed twice: once to store it on uiBase, and once to send it under the
        // "level" key.
        UICom.NotifyUI(GameEvent.MAPCLICK, new ParamsDictionary {{"level", GetSelectedLevel()}});
    }

    public void AnimateIn(Action onAnimationComplete = null) {
        this.SetABGroup(Locator.GetLevel().GetABTestGroup());
        AnimationFactory.AnimateInFromRight(this.transform, onAnimationComplete, .3f, LeanTweenType.easeOutCirc);
    }

    public void AnimateOut(Action onAnimationComplete = null) {
        AnimationFactory.AnimateOutToRight(this.transform, onAnimationComplete, 0, LeanTweenType.easeInOutSine);
    }
}
