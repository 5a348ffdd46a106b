/*
 * Pops a special block. Run spawns two prefabs at the block position at once: an explosion and a
 * blow light. Each has its animation paused and shows the block's base sprite at its sorting
 * order. After the delay a sound plays, and the light animates and is destroyed 0.2 s later.
 * Meanwhile the explosion bounces to 1.1, shrinks to zero, returns to full size and starts its
 * animation. 0.6 s later it is destroyed and onComplete runs.
 */
using com.brataren.audio;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Effects.Impl
{
    class SpecialExplosion : Effect
    {
        const float DURATION = 0.4f;
        Action onComplete;
        float delay;
        Vector3 startPos;
        Blocks.Type block;
        int sortingOrder;
        EffectController controller;

        public SpecialExplosion()
        {
        }

        override public void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete)
        {
            this.controller = controller;
            this.onComplete = onComplete;
            this.delay = delay;
            startPos = (Vector3)data["position"];
            block = (Blocks.Type)((int)data["type"]);
            sortingOrder = (int)data["sortingOrder"];
        }

        override public float Run()
        {
            GameObject specialExplosionContainer = (GameObject)MonoBehaviour.Instantiate(
                Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Effects/SpecialExplosion/SpecialExplosion"),
                startPos,
                Quaternion.identity
            );
            Animator specialExplosionAnimator = specialExplosionContainer.GetComponent<Animator>();
            // Paused so the prefab shows the static base sprite until the delay passes.
            specialExplosionAnimator.enabled = false;
            SpriteRenderer specialExplosionSpriteRenderer = specialExplosionContainer.GetComponent<SpriteRenderer>();
            // The sprite is set from the block type, so the explosion starts by looking like the
            // block it replaces.
            specialExplosionSpriteRenderer.sprite = BlockRendererConfigurator.GetBaseSprite(block);
            specialExplosionSpriteRenderer.sortingOrder = sortingOrder;

            GameObject blowLightContainer = (GameObject)MonoBehaviour.Instantiate(
                Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Effects/BlowLight/BlowLight"),
                startPos,
                Quaternion.identity
            );
            Animator blowLightAnimator = blowLightContainer.GetComponent<Animator>();
            blowLightAnimator.enabled = false;
            SpriteRenderer blowLightSpriteRenderer = blowLightContainer.GetComponent<SpriteRenderer>();
            blowLightSpriteRenderer.sprite = BlockRendererConfigurator.GetBaseSprite(block);
            blowLightSpriteRenderer.sortingOrder = sortingOrder;

            LeanTween.delayedCall(
                delay,
                () =>
                {
                    Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_PACKAGE);
                    LeanTween.scale(specialExplosionContainer, 1.1f * Vector3.one, 0.05f).setOnComplete(() =>
                    {
                        LeanTween.scale(specialExplosionContainer, Vector3.zero, 0.1f).setOnComplete(() =>
                        {
                            // Scale is reset before the animator starts, so the animation plays at
                            // full size after the shrink.
                            specialExplosionContainer.transform.localScale = Vector3.one;
                            specialExplosionAnimator.enabled = true;

                            // After the delay, the explosion timeline is 0.05 + 0.1 + 0.6 = 0.75
                            // s, the amount Run adds to the delay.
                            LeanTween.delayedCall(
                                0.6f,
                                () =>
                                {
                                    MonoBehaviour.Destroy(specialExplosionContainer);
                                    onComplete();
                                }
                            );
                        });
                    });
                    // The light's animation starts together with the bounce, not after it, and is
                    // destroyed well before the explosion ends.
                    blowLightAnimator.enabled = true;

                    LeanTween.delayedCall(
                        0.2f,
                        () =>
                        {
                            MonoBehaviour.Destroy(blowLightContainer);
                        }
                    );
                }
            );

            // With delay 0.3 this returns 1.05, when onComplete fires.
            return delay + 0.75f;
        }
    }
}
