/*
 * Moves a particle from the left edge, at a random height and a random scale of 0.8 to 1.4, to the
 * right over 4 to 6.4 seconds. Each update adds a sine-based vertical offset.
 */
using UnityEngine;
using UIExtensions;

public class WindyUIParticleAnimation : IUParticleAnimation {

	static Vector2 direction = Vector2.right;

	public void Animate(UIParticle particle)
	{
		particle.tr.localScale = Vector2.one * Random.Range (0.8f, 1.4f);
		particle.tr.localPosition = new Vector2 (particle.rectangle.xMax*-1, Random.Range (particle.rectangle.yMin, particle.rectangle.yMax));
		// The target x is half the animator's width; for a centred rect 200 wide, the particle
		// starts at -100 and ends at 100.
		LTDescr tween = LeanTween.moveLocal (particle.go, direction*particle.animator.rectTransform.GetWidth()*0.5f, Random.Range(4f, 6.4f)).setOnComplete (particle.OnAnimationComplete);
		tween.setOnUpdate (OnUpdate, null).setOnUpdateParam (tween);
	}	
	
	private void OnUpdate(Vector3 vec, object arg)
	{
		LTDescr tween = (LTDescr)arg;

		Vector3 localPos = tween.trans.localPosition;
		// Adds sin(elapsed time) × 30 to y on every update, so the offset builds up across frames
		// instead of setting an absolute wave position.
		localPos.y += (Mathf.Sin (tween.passed) * 30);
		tween.trans.localPosition = localPos;                 
	}

	
}
