/*
 * Moves a particle prefab to a target at SPEED units per second, starting after a delay, and then
 * bursts it. On arrival the first child emits 20 particles, both child systems stop emitting, and
 * the sprite is hidden. onComplete runs 0.5 s after arrival. The object stays 1.5 s longer, so
 * particles already emitted play out before it is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Effects.Impl
{
    class ParticlePath : Effect
    {
        /// <summary>
        /// A 10-unit trip takes 1 s.
        /// </summary>
        const float SPEED = 10;
        Action onComplete;
        float delay;
        Vector3 startPos;
        Vector3 targetPos;
        EffectController controller;

        public ParticlePath()
        {
        }

        override public void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete)
        {
            this.controller = controller;
            this.onComplete = onComplete;
            this.delay = delay;
            startPos = (Vector3)data["position"];
            targetPos = (Vector3)data["targetPosition"];
        }

        override public float Run()
        {
            LeanTween.delayedCall(
                delay,
                () =>
                {
                    GameObject container = (GameObject)MonoBehaviour.Instantiate(
                        Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Effects/ParticlePath/Particle"),
                        startPos,
                        Quaternion.identity
                    );
                    LeanTween.move(container, targetPos, Vector3.Distance(startPos, targetPos) / SPEED).setOnComplete(() =>
                    {
                        // Child order matters: index 0 must hold the burst system and index 1 a
                        // second system, or these lookups fail.
                        container.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(20);
                        // A rate of zero stops new particles, while those already emitted keep
                        // playing.
                        container.transform.GetChild(0).GetComponent<ParticleSystem>().emissionRate = 0;
                        container.transform.GetChild(1).GetComponent<ParticleSystem>().emissionRate = 0;
                        container.GetComponent<SpriteRenderer>().enabled = false;
                        LeanTween.delayedCall(
                            0.5f,
                            () =>
                            {
                                LeanTween.delayedCall(
                                    1.5f,
                                    () =>
                                    {
                                        MonoBehaviour.Destroy(container);
                                    }
                                );
                                // onComplete is called before the destroy timer fires, so the next
                                // step begins while leftover particles are still visible.
                                onComplete();
                            }
                        );
                    }).setEase(LeanTweenType.easeInQuad);
                }
            );

            // This matches the onComplete time: distance 5 with delay 0 gives 0.5 + 0.5 = 1.0 s.
            return delay + 0.5f + Vector3.Distance(startPos, targetPos) / SPEED;
        }

        /// <summary>
        /// Each frame lowers the sprite's alpha at a rate that reaches zero in 0.5 s, and stops
        /// once alpha is at or below zero.
        /// </summary>
        class FadeOut2 : MonoBehaviour
        {
            public void Update()
            {
                SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
                if (renderer.color.a > 0)
                {
                    Color color = renderer.color;
                    color.a -= Time.deltaTime / 0.5f;
                    renderer.color = color;
                }
            }
        }
    }
}
