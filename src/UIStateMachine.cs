/*
 * Switches between the registered screen states, keeping one active at a time. SetState exits the
 * current state and enters the target, either after the exit reports completion or immediately.
 * currentState changes only when the new state's Enter completes. Game events and back presses go
 * to currentState alone. Init must run before any SetState, and it publishes the instance through
 * the static Instance field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIStateMachine
{
    public static UIStateMachine Instance;

    public UIScreenState currentState;
    private Dictionary<UIScreenState.Type, UIScreenState> states;
    private UIScreenState targetState;
    public UIRootBase uiBase;

    public UIStateMachine()
    {
    }

    public void Init(UIRootBase uiBase)
    {
        this.uiBase = uiBase;
        InitializeStates();
        Instance = this;
    }

    private void InitializeStates()
    {
        states = new Dictionary<UIScreenState.Type, UIScreenState>();
        states.Add(UIScreenState.Type.Splash, new SplashScreenState(UIScreenState.Type.Splash));
        states.Add(UIScreenState.Type.Level, new LevelScreenState(UIScreenState.Type.Level));
        states.Add(UIScreenState.Type.Map, new MapScreenState(UIScreenState.Type.Map));
        states.Add(UIScreenState.Type.Loading, new LoadingScreenState(UIScreenState.Type.Loading));
        states.Add(UIScreenState.Type.Main, new MainScreenState(UIScreenState.Type.Main));
        states.Add(UIScreenState.Type.MapLoading, new MapLoadingScreenState(UIScreenState.Type.MapLoading));
    }

    public void SetUIInteractable(bool value)
    {
        // Needs a CanvasGroup on the root object. blocksRaycasts is switched as well, so disabled
        // UI stops catching pointer raycasts.
        var canvasGroup = uiBase.GetComponent<CanvasGroup>();
        canvasGroup.interactable = value;
        canvasGroup.blocksRaycasts = value;
    }

    public void SetState(UIScreenState.Type tState, bool waitComplete = true,
        Dictionary<string, object> properties = null)
    {
        //Check if ui screen state is available
        if (!states.ContainsKey(tState))
            throw new Exception(tState + " State Not Implemented!");

        // A repeat request for the pending target is ignored, even while its transition is still
        // running.
        if (targetState != null && targetState.stateType == tState)
        {
            Debug.Log("Target state is already " + tState + " state.");
            return;
        }

        targetState = states[tState];
        targetState.properties = properties;

        if (currentState != null)
        {
            // targetState has already been replaced here, so a request for the current state
            // leaves that state as the remembered target.
            if (targetState.stateType == currentState.stateType)
            {
                Debug.Log("Already on " + tState + " state.");
                return;
            }

            if (waitComplete)
            {
                // Subscribed before Exit because an Exit may call Complete synchronously, as
                // MapScreenState's does.
                currentState.onTransitionCompleted += OnExitCompleted;
                currentState.Exit(uiBase);
            }
            else
            {
                // Without waiting, the target's Enter starts while the old state may still be
                // animating out.
                currentState.Exit(uiBase);
                ChangeState(targetState, properties);
            }
        }
        else
        {
            ChangeState(targetState, properties);
        }
    }

    private void ChangeState(UIScreenState target, Dictionary<string, object> properties = null)
    {
        target.stateMachine = this;
        target.onTransitionCompleted += OnEnterCompleted;
        target.Enter(uiBase);
    }

    /// <summary>
    /// Until this runs, events still go to the previous state.
    /// </summary>
    private void OnEnterCompleted(UIScreenState uiState)
    {
        uiState.onTransitionCompleted -= OnEnterCompleted;
        currentState = uiState;
    }

    private void OnExitCompleted(UIScreenState state)
    {
        // Clearing every subscriber stops a later Complete of the old state from re-entering the
        // target.
        currentState.onTransitionCompleted = null;

        if (targetState != null)
            ChangeState(targetState);
    }

    public void OnGameEvent(GameEvent e, IDictionary<string, object> param)
    {
        if (currentState != null)
            currentState.OnGameEvent(e, param);
    }

    public void OnBack()
    {
        if (currentState != null)
        {
            currentState.OnBack();
        }
    }
}
