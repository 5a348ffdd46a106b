/*
 * Pulses the object's scale toward amount and back in an endless ping-pong, and cancels the tween
 * on destroy.
 */
using UnityEngine;

public class ConstantScaleAnimation : MonoBehaviour {

	public float amount = 1.2f;
	public float duration = 4;

	void Start () {
		LeanTween.scale(gameObject, Vector2.one * amount, duration).setEase(LeanTweenType.easeInOutSine).setLoopPingPong();
	}
	
	void OnDestroy()
	{
		LeanTween.cancel(gameObject);
	}
}
