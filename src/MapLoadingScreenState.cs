/*
 * Shows the loading screen in its map mode, with level 0, and after the intro animation and
 * LOADING_LEVEL_DELAY caches the map popups before asking the game to show the map. MAP_LOADED
 * moves to the Map state. Exit animates the loading screen out, then hides and resets it before
 * completing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapLoadingScreenState : UIScreenState
{
	public MapLoadingScreenState (UIScreenState.Type stateType) : base (stateType)
	{
	}

	public override void Enter (UIRootBase uiBase)
	{
		base.Enter (uiBase);

		uiBase.loadingScreen.gameObject.SetActive (true);
		uiBase.loadingScreen.UpdateView (false, 0);
		uiBase.loadingScreen.AnimateIn (() => {
			LeanTween.delayedCall(UIConstant.LOADING_LEVEL_DELAY, OnTimerEnd);
		});

		Complete ();
	}
	
	public void OnTimerEnd ()
	{
		PopupController.Instance.CacheMapPopUps (OnCacheComplete);
	}
	
	private void OnCacheComplete ()
	{
		UICom.NotifyGame (UIEvent.SHOWMAP);
	}
	
	public override void OnGameEvent (GameEvent e, IDictionary<string, object> param)
	{
		base.OnGameEvent (e, param);
		
		if (e == GameEvent.MAP_LOADED)
		{
			stateMachine.SetState (Type.Map, true);
		}
	}

	public override void Exit (UIRootBase uiBase)
	{
		base.Exit (uiBase);

		uiBase.loadingScreen.AnimateOut (onAnimationComplete);
	}

	private void onAnimationComplete()
	{
		stateMachine.uiBase.loadingScreen.gameObject.SetActive(false);
		stateMachine.uiBase.loadingScreen.Reset ();
		Complete ();
	}

}
