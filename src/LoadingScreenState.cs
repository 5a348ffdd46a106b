/*
 * Shows the level loading screen and, after its intro animation and LOADING_LEVEL_DELAY, caches
 * the level popups before asking the game to load selectedLevelId. LEVEL_LOADED moves to the Level
 * state, and LIFE_NOT_ENOUGH sends the player to the map instead. Exit animates the screen out and
 * hides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingScreenState : UIScreenState
{
	public LoadingScreenState (UIScreenState.Type stateType) : base (stateType)
	{
	}

	public override void Enter (UIRootBase uiBase)
	{
		base.Enter (uiBase);

		uiBase.loadingScreen.gameObject.SetActive (true);
		uiBase.loadingScreen.UpdateView (true, uiBase.selectedLevelId);

		uiBase.loadingScreen.AnimateIn (() => {
			LeanTween.delayedCall(UIConstant.LOADING_LEVEL_DELAY, OnTimerEnd);
		});
		
		Complete ();
	}

	public void OnTimerEnd ()
	{
		PopupController.Instance.CacheLevelPopUps (OnLevelPopupCreateComplete);
	}

	private void OnLevelPopupCreateComplete()
	{
		UICom.NotifyGame (UIEvent.LOADGAME, new Dictionary<string, object>()
		                  {
			{ "level", stateMachine.uiBase.selectedLevelId }
		});
	}

	public override void OnGameEvent (GameEvent e, IDictionary<string, object> param)
	{
		base.OnGameEvent (e, param);

		if (e == GameEvent.LEVEL_LOADED)
		{
			// Properties are forwarded so an "isRetry" key reaches the level state's Enter.
			stateMachine.SetState (Type.Level, false, properties);
		}

		// With no life left the level is not loaded: the map opens with the refill popup over it.
		if (e == GameEvent.LIFE_NOT_ENOUGH)
		{
			stateMachine.uiBase.targetLevelId = -1;
			stateMachine.SetState (Type.MapLoading, true);
			PopupController.Instance.OpenRefillLives (() => {
				PopupController.Instance.CloseBackGround (true);
				UICom.NotifyGame (UIEvent.MAP_ENABLE_CONTROLS);
			});
			UICom.NotifyGame (UIEvent.MAP_DISABLE_CONTROLS);
		}
	}

	public override void Exit (UIRootBase uiBase)
	{
		base.Exit (uiBase);

		uiBase.loadingScreen.AnimateOut (onAnimationComplete);
	}

	/// <summary>
	/// Exit completes only once the out animation ends, while Enter completes at once.
	/// </summary>
	private void onAnimationComplete()
	{
		stateMachine.uiBase.loadingScreen.gameObject.SetActive(false);
		Complete ();
	}

}
