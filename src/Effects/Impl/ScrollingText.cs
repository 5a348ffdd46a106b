/*
 * Shows a line of text that rises and fades at a point after a delay. Init reads the text, color
 * and position from the data. When the delay passes, Run spawns a TextMesh prefab. A quarter of
 * DURATION later it starts the rise and the fade, and at DURATION it destroys the text and calls
 * onComplete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Effects.Impl
{
    class ScrollingText : Effect
    {
        const float DURATION = 0.5f;
        /// <summary>
        /// World units the text rises over its life.
        /// </summary>
        const float Y_SHIFT_AMT = 1f;
        Action onComplete;
        float delay;
        string text;
        Color color;
        Vector3 startPos;

        public ScrollingText()
        {
        }

        override public void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete)
        {
            this.onComplete = onComplete;
            this.delay = delay;
            text = (string)data["text"];
            color = (Color)data["color"];
            startPos = (Vector3)data["position"];
        }

        override public float Run()
        {
            LeanTween.delayedCall(
                delay,
                () =>
                {
                    GameObject scrollingTextContainer = (GameObject)MonoBehaviour.Instantiate(
                        Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Effects/ScrollingText"),
                        startPos,
                        Quaternion.identity
                    );
                    TextMesh scrollingText = scrollingTextContainer.GetComponent<TextMesh>();
                    scrollingText.text = text;
                    scrollingText.color = color;

                    // The rise covers the last three quarters of the life: from 0.125 s to 0.5 s
                    // with DURATION at 0.5.
                    LeanTween.moveY(scrollingTextContainer, startPos.y + Y_SHIFT_AMT, DURATION * 0.75f).setEase(LeanTweenType.easeInQuad).setDelay(0.25f * DURATION);
                    LeanTween.delayedCall(
                        0.25f * DURATION,
                        () =>
                        {
                            // The fader is added only when the rise starts, so the text stays
                            // fully opaque for the first 0.125 s.
                            scrollingTextContainer.AddComponent<FadeOut>();
                        }
                    );
                    LeanTween.delayedCall(
                        DURATION,
                        () =>
                        {
                            MonoBehaviour.Destroy(scrollingTextContainer);
                            onComplete();
                        }
                    );
                }
            );

            // Returns only the delay; onComplete fires DURATION (0.5 s) after that.
            return delay;
        }

        /// <summary>
        /// Lowers the text's alpha at a rate that reaches zero in 0.75 * DURATION (0.375 s), the
        /// same span as the rise, and stops once alpha is at or below zero.
        /// </summary>
        class FadeOut : MonoBehaviour
        {
            public void Update()
            {
                TextMesh text = gameObject.GetComponent<TextMesh>();
                if (text.color.a > 0)
                {
                    Color color = text.color;
                    color.a -= Time.deltaTime / (0.75f * DURATION);
                    text.color = color;
                }
            }
        }
    }
}
