/*
 * Animation strategy applied to whichever UIParticle is passed in.
 */
using UnityEngine;

public interface IUParticleAnimation {

	void Animate(UIParticle particle);
}
