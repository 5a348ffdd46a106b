/*
 * Shows a block being destroyed. A copy of the block's sprite appears at its position and shrinks
 * to an eighth of its size after the delay. It then gives way to child effects, one tinted to the
 * block's colour, before the whole object is removed and completion is signalled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Effects.Impl
{
  class BlockDestroy : Effect
  {
    private const float DURATION = 0.35f;

    private Blocks.Type   block;
    private EffectController controller;
    private float         delay;
    private Action        onComplete;
    private int           sortingOrder;
    private Vector3       startPos;

    public override void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete)
    {
      this.controller = controller;
      this.onComplete = onComplete;
      this.delay      = delay;
      this.startPos   = (Vector3)data["position"];
      this.block      = (Blocks.Type)(int)data["type"];
      this.sortingOrder = (int)data["sortingOrder"];
    }

    public override float Run()
    {
      GameObject container      = (GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Effects/BlockDestroy/BlockDestroy"), startPos, Quaternion.identity);
      SpriteRenderer renderer  =  container.GetComponent<SpriteRenderer>();

      renderer.sprite         = BlockRendererConfigurator.GetBaseSprite(block);
      renderer.sortingOrder   = sortingOrder;

      LeanTween.delayedCall(delay, () => {
        // Shrinks over 0.12 s; everything after it runs in the scale tween's completion.
        LeanTween.scale(container, (1.0f/8.0f) * Vector3.one, 0.12f).setOnComplete(() => {
          GameObject star = null;
          // Scale goes back to 1 and the sprite renderer is removed, so the shrunken block
          // vanishes and the children appear at full size.
          container.transform.localScale = Vector3.one;
          UnityEngine.Object.Destroy(renderer);
          for (int i = 0; i < container.transform.childCount; i++)
          {
            GameObject child = container.transform.GetChild(i).gameObject;
            // The child named BlockExplosion is tinted by block type; any other child is kept as
            // star, the last one if there are several.
            if (child.name == "BlockExplosion")
            {
              child.renderer.material.color = getColor(block);
            } else {
              star = child;
            }
            child.SetActive(true);
          }

          LeanTween.delayedCall(0.16f, () => { UnityEngine.Object.Destroy(star); });
          // The star goes at 0.16 s and the container at 0.36 s, so the explosion outlasts the
          // star.
          LeanTween.delayedCall(0.36f, () => { UnityEngine.Object.Destroy(container); onComplete(); });
        });
      });

      // Total length: delay + 0.12 s shrink + 0.36 s, so a 0.1 delay gives 0.58 s.
      return delay + 0.12f + 0.36f;
    }

    /// <summary>
    /// Components are divided by 256, so 231 gives about 0.902. PURPLE and any type not listed
    /// return the last colour.
    /// </summary>
    private Color getColor(Blocks.Type type)
    {
      switch (type)
      {
        case Blocks.Type.RED:
          return new Color(231.0f/256.0f, 80.0f/256.0f, 98.0f/256.0f, 1.0f);
        case Blocks.Type.ORANGE:
          return new Color(247.0f/256.0f, 146.0f/256.0f, 26.0f/256.0f, 1.0f);
        case Blocks.Type.YELLOW:
          return new Color(247.0f/256.0f, 216.0f/256.0f, 26.0f/256.0f, 1.0f);
        case Blocks.Type.LIME:
          return new Color(188.0f/256.0f, 231.0f/256.0f, 27.0f/256.0f, 1.0f);
        case Blocks.Type.GREEN:
          return new Color(92.0f/256.0f, 231.0f/256.0f, 49.0f/256.0f, 1.0f);
        case Blocks.Type.TEAL:
          return new Color(63.0f/256.0f, 217.0f/256.0f, 116.0f/256.0f, 1.0f);
        case Blocks.Type.CYAN:
          return new Color(47.0f/256.0f, 191.0f/256.0f, 231.0f/256.0f, 1.0f);
        case Blocks.Type.BLUE:
          return new Color(88.0f/256.0f, 115.0f/256.0f, 222.0f/256.0f, 1.0f);
        case Blocks.Type.PURPLE:
        default:
          return new Color(231.0f/256.0f, 84.0f/256.0f, 201.0f/256.0f, 1.0f);
      }
    }
  }
}
