/*
 * Main menu screen with Play, Connect and Debug buttons. Awake finds the buttons by child name,
 * and Start scales the background to the canvas width. Each click handler first removes every
 * listener so a repeated tap does nothing, then switches the UIStateMachine state or starts a
 * login; the listeners come back only when AddListeners runs again. A tutorial step listener
 * records whether the tutorial is at its INITIAL step, which sends Play straight to loading level
 * 1 instead of the map. The Connect button is visible only while the login manager reports no
 * logged-in user.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainScreen : MonoBehaviour, UIScreenBase {

    public Button connectButton;
    public Button debugButton;
    public Button playButton;

    private bool inTutorial;
    public RectTransform backView;

    public bool isLoading;

    // Use this for initialization
    void Awake() {
        // These lookups overwrite any buttons assigned in the Inspector, and the child names must
        // match the hierarchy exactly.
        connectButton = transform.FindChild("ConnectButton").GetComponent<Button>();
        debugButton = transform.FindChild("DebugButton").GetComponent<Button>();
        playButton = transform.FindChild("PlayButton").GetComponent<Button>();
    }

    void Start() {
        // The background is laid out for a canvas 1536 units wide, so a 768-wide canvas gives a
        // scale of 0.5 and shrinks it by half on every axis.
        float scale = UIConstant.CanvasWidth / 1536f;

        this.backView.localScale = Vector3.one * scale;
    }

    private void onStepChange(Step step) {
        // Only the INITIAL step counts as tutorial, so any later step clears the flag that
        // OnPlayClick reads.
        inTutorial = (step == Step.INITIAL);
    }

    public void AddListeners() {
        playButton.onClick.AddListener(OnPlayClick);
        connectButton.onClick.AddListener(OnConnectClick);
        debugButton.onClick.AddListener(OnDebugClick);
        Locator.GetTutorial().AddStepListener(onStepChange);
    }

    /// <summary>
    /// RemoveAllListeners drops every runtime listener on these buttons, including any added
    /// outside AddListeners, while the tutorial listener is removed by reference.
    /// </summary>
    public void RemoveListeners() {
        playButton.onClick.RemoveAllListeners();
        debugButton.onClick.RemoveAllListeners();
        connectButton.onClick.RemoveAllListeners();
        Locator.GetTutorial().RemoveStepListener(onStepChange);
    }

    public void SetView() {
        CheckFacebookConnect();
    }

    void OnConnectClick() {
        // Taps are ignored while login runs. On success the listeners are restored at once; on
        // failure they are restored when the error popup closes through OnFacebookConnectClose.
        RemoveListeners();
        PopupController.Instance.OpenLoading();
        Locator.GetFacebookManager().Login(delegate(FacebookEvent facebookEvent) {
            if (facebookEvent == FacebookEvent.LOGIN_SUCCESSFUL) {
                PopupController.Instance.CloseLoading();
                CheckFacebookConnect();
                AddListeners();
            }
            if (facebookEvent == FacebookEvent.LOGIN_FAILED) {
                PopupController.Instance.OpenErrorPopUp(OnFacebookConnectClose);
                CheckFacebookConnect();
                PopupController.Instance.CloseLoading();
            }
        });
    }

    public void OpenFacebookConnect() {
        PopupController.Instance.OpenFacebookConnect(OnFacebookConnectClose);
    }

    void OnFacebookConnectClose() {
        PopupController.Instance.CloseBackGround();
        CheckFacebookConnect();
        AddListeners();
    }

    void CheckFacebookConnect() {
        // The button shows only while no user is logged in, so it hides itself after a successful
        // login.
        connectButton.gameObject.SetActive(!Locator.GetFacebookManager().IsLoggedIn());
    }

    void OnDebugClick() {
        RemoveListeners();
        UIStateMachine.Instance.SetState(UIScreenState.Type.Splash);
    }

    void OnPlayClick() {
        RemoveListeners();
        // Outside the tutorial, Play goes to map loading; during the INITIAL step it skips the map
        // and loads level 1.
        if (!inTutorial) {
            UIStateMachine.Instance.SetState(UIScreenState.Type.MapLoading);
        }
        else {
            UIStateMachine.Instance.uiBase.selectedLevelId = 1;
            UIStateMachine.Instance.SetState(UIScreenState.Type.Loading);
        }
    }

    public void AnimateIn(Action onAnimationComplete = null) {
        AnimationFactory.AnimateInFromLeft(this.transform, onAnimationComplete,0 );
    }

    public void AnimateOut(Action onAnimationComplete = null) {
        // This screen has no exit animation, so the callback is only delayed by 0.42 seconds.
        LeanTween.delayedCall(.42f, onAnimationComplete);
    }

    void OnDestroy() {
        this.connectButton = null;
        this.debugButton = null;
        this.playButton = null;
    }
}
