/*
 * Plays a short level-complete animation with a victory sound and then closes itself.
 * AnimationComplete closes it, going through AnimateOut straight into Clear, which runs the action
 * from SetCallBack once and then detaches and hides the popup.
 */
using UnityEngine;
using System;

public class LevelCompletePopUp : PopUpBase, IPopUp {

	public GameObject popUpPanel;
	private float startTime;
	private float endTime;
	private bool isTimeUp = false;
    private Action onCloseAction;

	public float popUpDuration = 3f;


    public void AnimateIn(Action onCompleteAction = null)
	{
        // The completion callback runs at once, before the animation starts, not when it ends.
        if(onCompleteAction != null)
        {
            onCompleteAction();
        }

		GetComponent<Animator>().Play("LevelCompleteAnimation");
		
		Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_VICTORY_EFFECT);
	}
	
	public void AnimationComplete()
	{
		ClosePopUp ();
	}

    public void AnimateOut(Action onCompleteAction = null)
    {
        // There is no out animation: the callback runs immediately.
        if (onCompleteAction != null)
        {
            onCompleteAction();
        }

        
	}

	private void AnimateInRaninbow()
	{
		
	}

    public void Clear()
    {
        if(onCloseAction != null)
        {
            onCloseAction();
        }

        onCloseAction = null;
        transform.SetParent(null);
        gameObject.SetActive(false);
    }

    public void Back()
    {
        //Do nothing. You can't close level complete popUp with back button
    }

    public bool IsOpen()
    {
        return false;
    }

    private void ClosePopUp()
    {
        AnimateOut(Clear);
    }

    public void SetCallBack(Action onClose)
    {
        this.onCloseAction = onClose;
    }
}
