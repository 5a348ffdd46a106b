/*
 * Wobbles the object by scaling one axis at a time to a random value up to randomRange and back,
 * alternating axes with 0.2 to 0.4 s per swing, until it is disabled. On enable it can first pop
 * in from zero after a delay, with an optional sound.
 */
using UnityEngine;

public class WobbleAnimation : MonoBehaviour {


	[Range(1,1.5f)]
	public float randomRange = 1.1f;

	private bool _canAnimate = true;

	public float inAnimationDelay;
	public bool hasInAnimation;
	public bool playSound;

	private void Start(){
		this.isX = Random.Range(0,2) == 1;
	}

	private bool isX;

	private void Animate(){
		if(!_canAnimate){ return; }
		float time = Random.Range(0.2f,0.4f);
		this.isX = !this.isX;
		if(this.isX ){
			// setLoopOnce plays the scale there and back, and the completion callback starts the
			// next swing on the other axis.
			LeanTween.scale(this.gameObject,new Vector3(1f,Random.Range(1f,this.randomRange)),time).setEase(LeanTweenType.easeInOutSine).setLoopOnce().setOnComplete(this.Animate);
		}else{
			LeanTween.scale(this.gameObject,new Vector3(Random.Range(1f,this.randomRange),1f),time).setEase(LeanTweenType.easeInOutSine).setLoopOnce().setOnComplete(this.Animate);
		}
	}

	void OnEnable(){
		if(this.hasInAnimation){
			this.gameObject.transform.localScale = Vector3.zero;
			LeanTween.scale(this.gameObject,Vector3.one,0.32f).setEase(LeanTweenType.easeOutBack).setDelay(this.inAnimationDelay).setOnComplete(this.Animate);
			if(this.playSound){
				LeanTween.delayedCall(this.gameObject,this.inAnimationDelay, () => {
					Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_BUTTON_APPEAR);
				});
			}
		}else{
			this.Animate();
		}
	}

	void OnDisable(){
		// Cancelling here stops the chain, because each swing schedules the next one.
		LeanTween.cancel(this.gameObject);
	}
	
	void OnDestroy(){
	}
}
