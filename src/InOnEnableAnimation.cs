/*
 * Each time the object is enabled, it pops in from zero scale to its original scale with an
 * overshooting ease, after an optional delay and with an optional sound.
 */
using UnityEngine;

public class InOnEnableAnimation : MonoBehaviour
{
	public float inAnimationDelay = 0;
	public float inAnimationDuration = 0.32f;
	public bool playSound;

	private Vector3 cacheScale;

	void Awake () 
	{
		// Awake runs before OnEnable zeroes the scale, so this keeps the original size.
		cacheScale = gameObject.transform.localScale;
	}
	
	void OnEnable ()
	{
		if (playSound)
		{
			LeanTween.delayedCall(gameObject, inAnimationDelay, () =>
			{
				Locator.GetAudio().PlayEffect(global::com.brataren.audio.Effect.SFX_BUTTON_APPEAR);
			});
		}

		gameObject.transform.localScale = Vector3.zero;
		LeanTween.scale(gameObject, cacheScale, inAnimationDuration).setEase(LeanTweenType.easeOutBack).setDelay(inAnimationDelay);
	}

	void OnDisable ()
	{
		// Cancelling here also drops a pending sound call and any tween still running when the
		// object is disabled.
		LeanTween.cancel(gameObject);
		gameObject.transform.localScale = cacheScale;
	}

	void OnDestroy ()
	{
	}
}
