/*
 * Base for screen states. Enter and Exit mark a transition as in progress, and subclasses call
 * Complete when done, which clears the flag and reports to the state machine's callback.
 */
using System;
using System.Collections.Generic;

public class UIScreenState
{
    public bool isInTransition = false;
    public Action<UIScreenState> onTransitionCompleted;
    public UIStateMachine stateMachine;
    /// <summary>
    /// Every value used with SetState must be registered in UIStateMachine.InitializeStates, or
    /// SetState throws.
    /// </summary>
    public enum Type
    {
        Level,
        Splash,
        Map,
        Loading,
        Main,
        MapLoading
    };

    public Type stateType;
    /// <summary>
    /// Set by UIStateMachine.SetState on each request; null when none are given.
    /// </summary>
    public Dictionary<string, object> properties;

    public UIScreenState(Type stateType)
    {
        this.stateType = stateType;
    }

    public virtual void Enter(UIRootBase uiBase)
    {
        isInTransition = true;
    }

    public virtual void OnGameEvent(GameEvent e, IDictionary<string, object> param)
    {
    }

    public virtual void OnBack()
    {
    }

    public virtual void Exit(UIRootBase uiBase)
    {
        isInTransition = true;
    }

    protected void Complete()
    {
        isInTransition = false;
        // With no subscriber, the transition simply ends.
        if (onTransitionCompleted != null)
            onTransitionCompleted.Invoke(this);
    }
}
