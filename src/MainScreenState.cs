/*
 * Shows the main menu screen, loading its prefab from Resources when none exists and destroying it
 * after the exit animation. The first state of the session, with no current state yet, completes
 * without an intro animation, checks for an update and sets a default reward flag. Back closes an
 * open popup or quits the app.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainScreenState : UIScreenState
{
	public MainScreenState (UIScreenState.Type stateType) : base (stateType)
	{
	}

	public override void Enter (UIRootBase uiBase)
	{
		base.Enter (uiBase);

		if (uiBase.mainScreen == null)
		{
			// Loads and instantiates the prefab under the main canvas. PopupController is then
			// moved to last sibling so popups draw above the new screen.
			GameObject mainScreenObject = Object.Instantiate(Resources.Load("UI/Screen/HD/MainScreen"), Vector3.zero, Quaternion.identity) as GameObject;
			uiBase.mainScreen = mainScreenObject.GetComponent<MainScreen>();
			uiBase.mainScreen.transform.SetParent(uiBase.mainCanvas.transform, false);
			uiBase.PopupController.transform.SetAsLastSibling ();
		}
		
		uiBase.mainScreen.gameObject.SetActive(true);
		uiBase.mainScreen.SetView ();
		uiBase.mainScreen.AddListeners ();

		if (stateMachine.currentState != null)
		{
			uiBase.mainScreen.AnimateIn(OnComplete);
		}
		else
		{
			OnComplete();

			if (Locator.GetParseManager().IsUpdateAvailable())
			{
				PopupController.Instance.OpenUpdateGame();
			}

			// The flag is written false only when the key is missing, so an earned reward is never
			// reset.
			if (!Locator.GetDB ().HasKey (UIConstant.IS_REWARDED_FOR_FACEBOOK_KEY)) {
				Locator.GetDB ().SetBool (UIConstant.IS_REWARDED_FOR_FACEBOOK_KEY, false, true);
			}
		}
	}

	public override void OnBack ()
	{
		base.OnBack ();

		if (PopupController.Instance.currentPopUp != null) {
			PopupController.Instance.currentPopUp.Back ();
		} else if(!PopupController.Instance.IsLoadingOpen()) {
			Application.Quit();
		}
	}

	private void OnComplete ()
	{
		UICom.NotifyGame(UIEvent.CLEARMAP);
		Complete ();
	}

	public override void OnGameEvent (GameEvent e, IDictionary<string, object> param)
	{
		base.OnGameEvent (e, param);
	}

	public override void Exit (UIRootBase uiBase)
	{
		base.Exit (uiBase);

		uiBase.mainScreen.RemoveListeners ();
		uiBase.mainScreen.AnimateOut (OnExitComplete);
		Complete ();
	}

	/// <summary>
	/// Destroying the screen and nulling the field makes the next Enter load the prefab again;
	/// unloading unused assets releases it.
	/// </summary>
	private void OnExitComplete ()
	{
		stateMachine.uiBase.mainScreen.gameObject.SetActive (false);
		stateMachine.uiBase.mainScreen.transform.SetParent (null);
		Object.Destroy (stateMachine.uiBase.mainScreen.gameObject);
		stateMachine.uiBase.mainScreen = null;
		Resources.UnloadUnusedAssets ();
	}
}
