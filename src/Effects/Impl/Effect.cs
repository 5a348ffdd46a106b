/*
 * Abstract base for timed effects: a caller prepares an instance with Init, then calls Run, which
 * returns a time in seconds.
 */
using System;
using System.Collections.Generic;

namespace Effects.Impl {
    internal abstract class Effect {
        public bool IsParallel;
        public EffectRequest request;

        protected Effect() {
        }

        public abstract void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete);
        public abstract float Run();
    }
}
