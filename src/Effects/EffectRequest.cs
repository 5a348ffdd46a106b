/*
 * Carries what is needed to create and run one effect: its type, whether it may run alongside
 * others, a start delay, an origin, optional keyed data and an optional completion callback.
 */
using System;
using System.Collections.Generic;

namespace Effects
{
  class EffectRequest
  {
    public EffectType Effect;
    public bool IsParallel;
    public float Delay;
    public Dictionary<string, object> Data;
    public Action OnComplete;
    public object Origin;

    public EffectRequest(EffectType effect, bool isParallel, float delay, object origin, Dictionary<string, object> data = null, Action onComplete = null)
    {
      this.Effect = effect;
      this.Delay = delay;
      this.Origin = origin;
      this.Data = data;
      this.OnComplete = onComplete;
      this.IsParallel = isParallel;
    }
  }
}
