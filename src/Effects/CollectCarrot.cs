/*
 * Plays the carrot collect sound once a delay has passed, then fires the completion callback. Init
 * stores its arguments for Run to use.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brataren.audio;

namespace Effects
{
    namespace Impl
    {
	class CollectCarrot : Effect
	{
	    private EffectController controller;
        	    
	    private float delay;
	    private object origin;
	    private System.Collections.Generic.Dictionary<string, object> data;
	    private System.Action onComplete;

	    private com.brataren.audio.Effect sfxEffect = com.brataren.audio.Effect.SFX_CARROT_COLLECT;
	    
	    public CollectCarrot()
	    {}
	    
	    public override void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, System.Action onComplete)
	    {
		this.controller = controller;
		this.delay = delay;
		this.origin = origin;
		this.data = data;
		this.onComplete = onComplete;
	    }

	    public override float Run()
	    {
		LeanTween.delayedCall(this.delay, () => {
		    Locator.GetAudio().PlayEffect(sfxEffect);
		    this.onComplete ();
		});
		// The callback fires together with the sound, so the duration is the delay alone, e.g. 0.2
		// returns 0.2.
		return this.delay;
	    }
	}
    }
}
