/*
 * Plays a cracking-ice animation over a block in three variants that differ only in prefab and
 * sound. AppleIceCrack1 uses AppleIce1Destroy with SFX_ICE_BREAK, 2 uses AppleIce2Destroy with
 * SFX_ICE_CRACK1, and 3 uses AppleIce3Destroy with SFX_ICE_CRACK2. Run hides the target block and
 * shows the paused animation at once, then starts it with the sound after the delay. Half a second
 * later it removes the animation, shows the target again and signals completion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Effects.Impl
{
  class AppleIceCrack1 : Effect
  {
    private Blocks.Type block;
    private EffectController controller;
    private Dictionary<string, object> data;
    private float delay;
    private Action onComplete;
    private object origin;
    private int sortingOrder;
    private Vector3 startPos;

    private GameObject targetBlock;
    private readonly com.brataren.audio.Effect sfxEffect = com.brataren.audio.Effect.SFX_ICE_BREAK;

    /// <summary>
    /// The data dictionary must hold position, type, sortingOrder and origin, the last being the
    /// block GameObject to hide; a missing key throws KeyNotFoundException.
    /// </summary>
    public override void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete)
    {
      this.controller = controller;
      this.delay = delay;
      this.origin = origin;
      this.data = data;
      this.onComplete = onComplete;
      this.startPos = (Vector3)data["position"];
      this.block = (Blocks.Type)(int)data["type"];
      this.sortingOrder = (int)data["sortingOrder"];
      this.targetBlock = (GameObject)data["origin"];
    }

    public override float Run()
    {
      // The real block stays hidden while the animation stands in for it and is shown again at the
      // end.
      targetBlock.SetActive(false);
      GameObject container = (GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/AppleIce1Destroy"), startPos, Quaternion.identity);
      Animator animator = container.GetComponent<Animator>();
      // The animator is switched off so the prefab does not animate until the delay has passed.
      animator.enabled = false;
      BlockSortingUtil bsu = container.GetComponent<BlockSortingUtil>();
      bsu.BlockSortingLayerName = "Game_Block";
      bsu.BlockSortingOrder = sortingOrder;

      LeanTween.delayedCall(delay, () => {
        Locator.GetAudio().PlayEffect(sfxEffect);
        animator.enabled = true;
        // Half a second is allowed for the crack animation before the container is destroyed.
        LeanTween.delayedCall(0.5f, () => {
          UnityEngine.Object.Destroy(container);
          // The target may have been destroyed during the animation; Unity's null comparison is
          // true for destroyed objects, so it is then skipped.
          if (targetBlock != null)
          {
            targetBlock.SetActive(true);
          }
          onComplete();
        });
      });

      // Total length in seconds: the delay plus 0.5 s of animation, so a delay of 0.25 gives 0.75.
      return delay + 0.5f;
    }
  }

  /// <summary>
  /// Same sequence as AppleIceCrack1, with the AppleIce2Destroy prefab and SFX_ICE_CRACK1.
  /// </summary>
  class AppleIceCrack2 : Effect
  {
    private Blocks.Type block;
    private EffectController controller;
    private Dictionary<string, object> data;
    private float delay;
    private Action onComplete;
    private object origin;
    private int sortingOrder;
    private Vector3 startPos;

    private GameObject targetBlock;
    private readonly com.brataren.audio.Effect sfxEffect = com.brataren.audio.Effect.SFX_ICE_CRACK1;

    public override void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete)
    {
      this.controller = controller;
      this.delay = delay;
      this.origin = origin;
      this.data = data;
      this.onComplete = onComplete;
      this.startPos = (Vector3)data["position"];
      this.block = (Blocks.Type)(int)data["type"];
      this.sortingOrder = (int)data["sortingOrder"];
      this.targetBlock = (GameObject)data["origin"];
    }

    public override float Run()
    {
      targetBlock.SetActive(false);
      GameObject container = (GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/AppleIce2Destroy"), startPos, Quaternion.identity);
      Animator animator = container.GetComponent<Animator>();
      animator.enabled = false;
      BlockSortingUtil bsu = container.GetComponent<BlockSortingUtil>();
      bsu.BlockSortingLayerName = "Game_Block";
      bsu.BlockSortingOrder = sortingOrder;

      LeanTween.delayedCall(delay, () => {
        Locator.GetAudio().PlayEffect(sfxEffect);
        animator.enabled = true;
        LeanTween.delayedCall(0.5f, () => {
          UnityEngine.Object.Destroy(container);
          if (targetBlock != null)
          {
            targetBlock.SetActive(true);
          }
          onComplete();
        });
      });

      return delay + 0.5f;
    }
  }

  /// <summary>
  /// Same sequence as AppleIceCrack1, with the AppleIce3Destroy prefab and SFX_ICE_CRACK2.
  /// </summary>
  class AppleIceCrack3 : Effect
  {
    private Blocks.Type block;
    private EffectController controller;
    private Dictionary<string, object> data;
    private float delay;
    private Action onComplete;
    private object origin;
    private int sortingOrder;
    private Vector3 startPos;

    private GameObject targetBlock;
    private readonly com.brataren.audio.Effect sfxEffect = com.brataren.audio.Effect.SFX_ICE_CRACK2;

    public override void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete)
    {
      this.controller = controller;
      this.delay = delay;
      this.origin = origin;
      this.data = data;
      this.onComplete = onComplete;
      this.startPos = (Vector3)data["position"];
      this.block = (Blocks.Type)(int)data["type"];
      this.sortingOrder = (int)data["sortingOrder"];
      this.targetBlock = (GameObject)data["origin"];
    }

    public override float Run()
    {
      targetBlock.SetActive(false);
      GameObject container = (GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/AppleIce3Destroy"), startPos, Quaternion.identity);
      Animator animator = container.GetComponent<Animator>();
      animator.enabled = false;
      BlockSortingUtil bsu = container.GetComponent<BlockSortingUtil>();
      bsu.BlockSortingLayerName = "Game_Block";
      bsu.BlockSortingOrder = sortingOrder;

      LeanTween.delayedCall(delay, () => {
        Locator.GetAudio().PlayEffect(sfxEffect);
        animator.enabled = true;
        LeanTween.delayedCall(0.5f, () => {
          UnityEngine.Object.Destroy(container);
          if (targetBlock != null)
          {
            targetBlock.SetActive(true);
          }
          onComplete();
        });
      });

      return delay + 0.5f;
    }
  }
}
