/*
 * A pooled UI particle. Init parks the GameObject inactive. Animate parents it under the
 * animator's RectTransform and starts its animation. OnAnimationComplete unparents and hides it so
 * it can be reused.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIParticle
{
	public GameObject go;
	public RectTransform tr;
	public Rect rectangle;
	public bool isAnimating = false;
	public UIParticleAnimator animator;
	public IUParticleAnimation animation;

	public void Init(GameObject gameObject, Rect rect, UIParticleAnimator anim, IUParticleAnimation particleAnimation)
	{
		this.animator = anim;
		this.animation = particleAnimation;
		this.go = gameObject;
		this.tr = go.GetComponent<RectTransform> ();
		this.rectangle = rect;
		go.SetActive (false);
	}

	public void Animate()
	{
		// The isAnimating flag keeps a running particle from being restarted until its completion
		// callback clears it.
		if (!isAnimating) 
		{
			go.SetActive (true);
			tr.SetParent (animator.rectTransform, false);
			animation.Animate (this);
			isAnimating = true;
		}
	}

	public void OnAnimationComplete()
	{
		go.SetActive (false);
		tr.SetParent (null);
		isAnimating = false;
	}

	public void Destroy()
	{
		Object.Destroy(go);
		this.animator = null;
		this.go = null;
		this.tr = null;
	}
}
