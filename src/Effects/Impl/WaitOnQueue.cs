/*
 * Shows nothing. It only calls onComplete once the delay has passed and returns that delay, so it
 * serves as a timed gap between other effects.
 */
using System;
using System.Collections.Generic;

namespace Effects.Impl {
    class WaitOnQueue : Effect {
        Action onComplete;
        float delay;

        public WaitOnQueue() {
        }

        override public void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete) {
            this.onComplete = onComplete;
            this.delay = delay;
        }

        override public float Run() {
            LeanTween.delayedCall(
                delay,
                () => {
                    onComplete();
                }
            );

            return delay;
        }
    }
}
