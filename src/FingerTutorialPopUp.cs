/*
 * Shows a looping finger swipe hint: the finger fades in, presses down, slides up the canvas,
 * lifts and fades out, then restarts after a pause until AnimateOut cancels its tweens. AnimateIn
 * calls its completion callback at once, not after an animation, and AnimateOut deactivates, runs
 * the callback and hands the pop-up to the factory for destruction.
 */
using System;
using UIExtensions;
using UnityEngine;

public class FingerTutorialPopUp: PopUpBase, IPopUp
{

	public RectTransform fingerTransform;

	private float ANIMATION_DURATION = 1.6f;

	public void Init()
	{
		// The start position is 12% of the canvas height minus 20 units; with a 1280-high canvas
		// that is 133.6.
		this.fingerTransform.anchoredPosition = new Vector2( 0f, UIConstant.CanvasHeight * 0.12f - 20f );
	}

	public void AnimateIn( Action onCompleteAction = null )
	{
		this.gameObject.SetActive( true );
		if( onCompleteAction != null )
		{
			onCompleteAction();
		}

		var image = this.fingerTransform.GetComponent<UnityEngine.UI.Image>();
		var color = image.color;
		color.a = 0f;
		image.color = color;

		// With a 1.6 s duration the first loop starts after 0.96 s; the finger is made transparent
		// first so it does not show before then.
		LeanTween.delayedCall( this.gameObject, this.ANIMATION_DURATION * 0.6f, new Action( this.AnimateFinger ) );
	}

	private void AnimateFinger()
	{
		this.fingerTransform.anchoredPosition = new Vector2( 0f, UIConstant.CanvasHeight * 0.12f - 20f );
		this.fingerTransform.localScale = Vector3.one;
		LeanTween.alpha( this.fingerTransform, 1f, this.ANIMATION_DURATION * 0.1f );
		LeanTween.scale( this.fingerTransform, Vector3.one * 0.8f, this.ANIMATION_DURATION * 0.1f ).setDelay(this.ANIMATION_DURATION * 0.18f).setEase(LeanTweenType.easeOutSine).setOnComplete(delegate
		{
			LeanTween.move( this.fingerTransform, new Vector3( 0f, UIConstant.CanvasHeight * 0.55f, 0f ), this.ANIMATION_DURATION * 0.4f ).setDelay( this.ANIMATION_DURATION * 0.1f ).setEase( LeanTweenType.easeOutSine ).setOnComplete(delegate
			{
				LeanTween.scale( this.fingerTransform, Vector3.one, this.ANIMATION_DURATION * 0.1f ).setEase( LeanTweenType.easeInSine );
				LeanTween.alpha( this.fingerTransform, 0f, this.ANIMATION_DURATION * 0.4f ).setDelay( this.ANIMATION_DURATION * 0.12f ).setEase( LeanTweenType.easeOutSine ).setOnComplete( delegate
				{
					// Each cycle schedules the next on the pop-up object, which is why AnimateOut
					// cancels tweens on both it and the finger.
					LeanTween.delayedCall( this.gameObject, this.ANIMATION_DURATION * 0.2f, new Action( this.AnimateFinger ) );
				} );
			} );
		} );
	}

	public void AnimateOut( Action onCompleteAction = null )
	{
		// An inactive pop-up returns at once, so neither the callback nor Clear runs again.
		if(this.gameObject!= null && !this.gameObject.activeInHierarchy){
			return;
		}
		LeanTween.cancel( this.fingerTransform.gameObject );
		LeanTween.cancel( this.gameObject );
		this.gameObject.SetActive( false );
		this.transform.SetParent( null );
		if( onCompleteAction != null )
		{
			onCompleteAction();
		}
		this.Clear();
	}

	public void Clear()
	{
		this.transform.SetParent( null );
		PopupFactory.DestroyPopup( this );
	}

	public void Back()
	{
	}

	public bool IsOpen()
	{
		return this.gameObject.activeInHierarchy;
	}

	string IPopUp.GetPopupName()
	{
		return GetPopupName();
	}

	void IPopUp.SetPopupName( string value )
	{
		SetPopupName(value);
	}
}
