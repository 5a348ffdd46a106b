/*
 * Plays one sound after a delay and then calls onComplete. The sound is set when the object is
 * constructed, and Init ignores its data.
 */
using com.brataren.audio;
using System;
using System.Collections.Generic;

namespace Effects.Impl
{
    class SoundEffect : Effect
    {
        Action onComplete;
        float delay;
        com.brataren.audio.Effect sfxEffect;

        public SoundEffect(com.brataren.audio.Effect sfxEffect)
        {
            this.sfxEffect = sfxEffect;
        }

        override public void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete)
        {
            this.onComplete = onComplete;
            this.delay = delay;
        }

        override public float Run()
        {
            LeanTween.delayedCall(
                delay,
                () =>
                {
                    Locator.GetAudio().PlayEffect(sfxEffect);
                    onComplete();
                }
            );

            // Returns just the delay, the time when the sound starts.
            return delay;
        }
    }
}
