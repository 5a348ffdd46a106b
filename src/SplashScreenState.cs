/*
 * Shows the splash screen with an intro animation and finishes entry only when the animation ends,
 * clearing the board and enabling its listeners. A GAMESTART event moves to the Level state. Exit
 * removes the listeners, animates the screen out and completes once it is hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SplashScreenState : UIScreenState
{
    public SplashScreenState(Type stateType) : base(stateType)
    {
    }

    public override void Enter(UIRootBase uiBase)
    {
        base.Enter(uiBase);
        uiBase.splashScreen.gameObject.SetActive(true);
        uiBase.splashScreen.SetButtonTexts();
        uiBase.splashScreen.AnimateIn(OnAnimInComplete);
    }

    private void OnAnimInComplete()
    {
        UICom.NotifyGame(UIEvent.CLEARBOARD);
        stateMachine.uiBase.splashScreen.AddListeners();
        Complete();
    }

    public override void OnGameEvent(GameEvent e, IDictionary<string, object> param)
    {
        base.OnGameEvent(e, param);
        if (e == GameEvent.GAMESTART)
        {
            UIStateMachine.Instance.SetState(Type.Level);
        }
    }

    public override void Exit(UIRootBase uiBase)
    {
        base.Exit(uiBase);
        uiBase.splashScreen.RemoveListeners();
        // Listeners are removed first so no button reacts during the outro animation.
        uiBase.splashScreen.AnimateOut(OnAnimOutComplete);
    }

    private void OnAnimOutComplete()
    {
        stateMachine.uiBase.splashScreen.gameObject.SetActive(false);
        Complete();
    }
}
