/*
 * Flies a collected block's icon from its board position to a point near the top-left of the
 * screen. Run spawns the sprite at once and picks its image from the block type. After the delay
 * it runs a pop-out scale, a sound, and a move with a second scale pulse. It then destroys the
 * sprite and calls onComplete. Every phase time is a fraction of DURATION.
 */
using Blocks;
using com.brataren.audio;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Effects.Impl
{
    class FloatBlockToZero : Effect
    {
        /// <summary>
        /// Timeline unit in seconds; every tween below is scaled by it, so changing it stretches
        /// the whole animation evenly.
        /// </summary>
        const float DURATION = 1;
        Action onComplete;
        float delay;
        Blocks.Type block;
        Vector3 startPos;
        int sortingOrder;
        com.brataren.audio.Effect sfxEffect = com.brataren.audio.Effect.SFX_FRUIT_FLY;

        public FloatBlockToZero()
        {
        }

        override public void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete)
        {
            this.onComplete = onComplete;
            this.delay = delay;
            block = (Blocks.Type)((int)data["type"]);
            startPos = (Vector3)data["position"];
            sortingOrder = (int)data["sortingOrder"];
        }

        override public float Run()
        {
            GameObject container = (GameObject)MonoBehaviour.Instantiate(
                Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Effects/FloatingBlock"),
                startPos,
                Quaternion.identity
            );
            SpriteRenderer renderer = container.GetComponent<SpriteRenderer>();
            // Any other type keeps the prefab's own sprite.
            if (block.IsApple())
            {
                renderer.sprite = Blocks.SpriteDict.SpriteDictionary.Instance().GetSprite(Blocks.SpriteDict.SpriteType.APPLE);
            }
            else if (block.IsCarrot())
            {
                renderer.sprite = Blocks.SpriteDict.SpriteDictionary.Instance().GetSprite(Blocks.SpriteDict.SpriteType.CARROT);
            }
            else if (block.IsDurable())
            {
                renderer.sprite = Blocks.SpriteDict.SpriteDictionary.Instance().GetSprite(Blocks.SpriteDict.SpriteType.DURABLE1);
            }
            renderer.sortingLayerName = "Game_Block";
            // One above the block's order, so the icon draws over the block it came from.
            renderer.sortingOrder = sortingOrder + 1;

            LeanTween.delayedCall(
                delay,
                () =>
                {
                    // Once the animation starts, the icon moves far above the base order so it
                    // stays over blocks with nearby orders while it crosses the board.
                    renderer.sortingOrder = sortingOrder + 1000;

                    // First phase: grow to 1.6 over 0.3125 s, then shrink to 0.8 over 0.1875 s,
                    // ending at 0.5 s, when the move begins.
                    LeanTween.scale(container, 1.6f * Vector3.one, 0.3125f * DURATION).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
                    {
                        LeanTween.scale(container, 0.8f * Vector3.one, 0.1875f * DURATION).setEase(LeanTweenType.easeInBack);
                    });
                    LeanTween.delayedCall(
                        0.45f * DURATION,
                        () =>
                        {
                            Locator.GetAudio().PlayEffect(sfxEffect);
                        }
                    );

                    // The target is 5% in from the left and 5% down from the top of the screen, in
                    // world space. X and Y are tweened separately so that only the vertical move
                    // uses the expo easing.
                    LeanTween.moveX(container, Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth * 0.05f, Camera.main.pixelHeight * 0.95f, 0)).x, 0.5f * DURATION).setDelay(0.5f * DURATION);
                    LeanTween.moveY(container, Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth * 0.05f, Camera.main.pixelHeight * 0.95f, 0)).y, 0.5f * DURATION).setDelay(0.5f * DURATION).setEase(LeanTweenType.easeOutExpo);
                    // During the move the icon grows to 1.3 and then shrinks to 0.25, 0.25 s for
                    // each step, so it reaches its final size as the move ends at 1.0 s.
                    LeanTween.scale(container, 1.3f * Vector3.one, 0.25f * DURATION).setDelay(0.5f * DURATION).setOnComplete(() =>
                    {
                        LeanTween.scale(container, 0.25f * Vector3.one, 0.25f * DURATION);
                    });
                    // Destroy and completion happen at the end of the move, so onComplete fires at
                    // delay + DURATION, the value Run returns.
                    LeanTween.delayedCall(
                        1 * DURATION,
                        () =>
                        {
                            MonoBehaviour.Destroy(container);
                            onComplete();
                        }
                    );
                }
            );

            return delay + DURATION;
        }
    }
}
