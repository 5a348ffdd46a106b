/*
 * Builds the concrete effect object for a request's EffectType, copies the request's parallel flag
 * onto it, and initialises it with the request's delay, origin and data. Init also receives a
 * completion action that runs the request's own OnComplete and then the caller's callback with the
 * effect. Unknown types log an error and return null without initialising anything. Running the
 * effect is left to the caller.
 */
using System;
using UnityEngine;

namespace Effects
{
  static class EffectFactory
  {
    /// <summary>
    /// Seconds that BombAreaDestroy waits after its delay before completing; it also adds this to
    /// its delay for the duration it returns.
    /// </summary>
    public  static readonly float BOMB_DESTROY_DELAY = 1.6f;
    public static Impl.Effect CreateEffect(EffectController controller, EffectRequest request, Action<Impl.Effect> onComplete)
    {
      Impl.Effect effect;
      switch (request.Effect)
      {
        case EffectType.WAIT_ON_QUEUE:         effect = new Impl.WaitOnQueue();             break;
        case EffectType.SCROLLING_TEXT:        effect = new Impl.ScrollingText();           break;
        case EffectType.FLOAT_TO_ZERO:         effect = new Impl.FloatBlockToZero();        break;
        case EffectType.BLOCK_DESTROY:         effect = new Impl.BlockDestroy();            break;
        case EffectType.SPECIAL_SPAWN:         effect = new Impl.SpecialSpawn();            break;
        case EffectType.SPECIAL_EXPLOSION:     effect = new Impl.SpecialExplosion();        break;
        case EffectType.PARTICLE_PATH:         effect = new Impl.ParticlePath();            break;
        case EffectType.PARTICLE_MOVE:         effect = new Impl.ParticleMove();            break;
        case EffectType.APPLE_ICE_CRACK_3:     effect = new Impl.AppleIceCrack3();          break;
        case EffectType.APPLE_ICE_CRACK_2:     effect = new Impl.AppleIceCrack2();          break;
        case EffectType.APPLE_ICE_CRACK_1:     effect = new Impl.AppleIceCrack1();          break;
        case EffectType.CARROT_ICE_CRACK_3:    effect = new Impl.CarrotIceCrack3();         break;
        case EffectType.CARROT_ICE_CRACK_2:    effect = new Impl.CarrotIceCrack2();         break;
        case EffectType.CARROT_ICE_CRACK_1:    effect = new Impl.CarrotIceCrack1();         break;
        case EffectType.DURABLE_CRACK_2:       effect = new Impl.DurableCrack2();           break;
        case EffectType.DURABLE_CRACK_1:       effect = new Impl.DurableCrack1();           break;
        case EffectType.DURABLE_BREAK:         effect = new Impl.DurableBreak();            break;
        case EffectType.COLLECT_APPLE:         effect = new Impl.CollectApple();            break;
        case EffectType.COLLECT_CARROT:        effect = new Impl.CollectCarrot();           break;
        case EffectType.BOMB_AREA_SPAWN:       effect = new Impl.BombAreaSpawn();           break;
        case EffectType.BOMB_AREA_DESTROY:     effect = new Impl.BombAreaDestroy();         break;
        case EffectType.BOMB_HORIZONTAL_DESTROY:      effect = new Impl.BombHorizontalDestroy();  break;
        case EffectType.BOMB_VERTICAL_DESTROY:      effect = new Impl.BombVerticleDestroy();      break;
        case EffectType.BOMB_CROSS_DESTROY:         effect = new Impl.BombCrossDestroy();         break;
        case EffectType.BOMB_HORIZONTAL_SPAWN:      effect = new Impl.BombHorizontalSpawn();  break;
        case EffectType.BOMB_VERTICAL_SPAWN:      effect = new Impl.BombVerticalSpawn();      break;
        case EffectType.BOMB_CROSS_SPAWN:         effect = new Impl.BombCrossSpawn();         break;
        case EffectType.BOMB_SPREAD_SPAWN:          effect = new Impl.BombSpreadSpawn();          break;
        case EffectType.BOMB_SPREAD_DESTROY:        effect = new Impl.BombSpreadDestroy();        break;
        default: Debug.LogError("Effect not implemented."); return null;
      }
      // The effect keeps its own copy of the flag, which EffectController reads when deciding
      // whether later non-parallel requests may start alongside it.
      effect.IsParallel = request.IsParallel;
      effect.Init(controller, request.Delay, request.Origin, request.Data, GetCompleteAction(request, onComplete, effect));
      return effect;
    }

    /// <summary>
    /// The requester's OnComplete runs first, so under EffectController it runs while the effect is
    /// still in the in-progress list and before the queue is kicked again. A null OnComplete is
    /// skipped.
    /// </summary>
    private static Action GetCompleteAction(EffectRequest request, Action<Impl.Effect> onComplete, Impl.Effect effect)
    {
      return () => {if (request.OnComplete != null) request.OnComplete(); onComplete(effect);};
    }
  }
}
