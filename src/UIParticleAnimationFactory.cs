/*
 * Maps an animation type to a new animation instance; Windy is the only type handled, and any
 * other type throws.
 */
using UnityEngine;

public class UIParticleAnimationFactory
{
	public static IUParticleAnimation getAnimation(UIParticleAnimationType type)
	{
		switch(type)
		{
		case UIParticleAnimationType.Windy:
			return new WindyUIParticleAnimation();
		default:
			throw new System.Exception("UIParticleAnimationType : "+type + " is not valid");
		}
	}
}
