/*
 * Sends a particle prefab from one point to another at a fixed speed, starting after a delay. The
 * travel time is the distance divided by SPEED. onComplete fires 0.36 s before arrival, and the
 * object is destroyed 0.26 s after arrival.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Effects.Impl
{
    class ParticleMove : Effect
    {
        /// <summary>
        /// In world units per second; a 20-unit trip takes 0.5 s.
        /// </summary>
        const float SPEED = 40;
        Action onComplete;
        float delay;
        Vector3 startPos;
        Vector3 targetPos;
        EffectController controller;

        public ParticleMove()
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
                    // The prefab is created only when the delay has passed, so nothing is visible
                    // before then.
                    GameObject container = (GameObject)MonoBehaviour.Instantiate(
                        Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Effects/ParticleMove/ParticleMove"),
                        startPos,
                        Quaternion.identity
                    );
                    LeanTween.move(container, targetPos, Vector3.Distance(startPos, targetPos) / SPEED).setOnComplete(() =>
                    {
                        LeanTween.delayedCall(
                            0.26f,
                            () =>
                            {
                                MonoBehaviour.Destroy(container);
                            }
                        );
                    }).setEase(LeanTweenType.easeInQuad);

                    // Completion comes early and is clamped at zero. For a distance of 8 the move
                    // takes 0.2 s, and 0.2 - 0.36 is negative, so onComplete is scheduled with no
                    // wait.
                    LeanTween.delayedCall(Mathf.Max(Vector3.Distance(startPos, targetPos) / SPEED - 0.36f, 0), onComplete);
                }
            );

            // Computed up front from the same distance: a 20-unit trip with delay 0.1 returns 0.1
            // + 0.2 + 0.5 = 0.8.
            return delay + 0.2f + Vector3.Distance(startPos, targetPos) / SPEED;
        }

        /// <summary>
        /// Each frame lowers the sprite's alpha at a rate that takes it from opaque to clear in 0.5
        /// s, and stops once alpha reaches zero or below.
        /// </summary>
        class FadeOut3 : MonoBehaviour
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
