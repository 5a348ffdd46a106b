/*
 * Plays a crack animation over a block. Init reads the position, block type, sorting order and the
 * block's GameObject from the data dictionary. Run hides that block and spawns an animated prefab
 * in its place with the animation paused. After the delay it plays a sound and starts the
 * animation. Half a second later the prefab is destroyed, the block is shown again if it still
 * exists, and onComplete fires.
 */
using com.brataren.audio;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Effects.Impl
{
    class DurableCrack2 : Effect
    {
        EffectController controller;
        float delay;
        object origin;
        Dictionary<string, object> data;
        Action onComplete;
        GameObject targetBlock;

        Vector3 startPos;
        Blocks.Type block;
        int sortingOrder;
        com.brataren.audio.Effect sfxEffect = com.brataren.audio.Effect.SFX_STONE_CRACK2;

        public DurableCrack2()
        {
        }

        override public void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete)
        {
            this.controller = controller;
            this.delay = delay;
            this.origin = origin;
            this.data = data;
            this.onComplete = onComplete;
            // A missing key throws KeyNotFoundException, so the caller must supply position, type,
            // sortingOrder and origin.
            startPos = (Vector3)data["position"];
            block = (Blocks.Type)((int)data["type"]);
            sortingOrder = (int)data["sortingOrder"];
            targetBlock = (GameObject)data["origin"];
        }

        override public float Run()
        {
            // The block is hidden before the prefab appears so the two are not drawn together; it
            // is shown again in the final callback.
            targetBlock.SetActive(false);
            GameObject container = (GameObject)MonoBehaviour.Instantiate(
                Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/Ice3Destroy"),
                startPos,
                Quaternion.identity
            );
            Animator animator = container.GetComponent<Animator>();
            // Disabling the animator holds the prefab still until the delay has passed.
            animator.enabled = false;

            BlockSortingUtil sortAnim = container.GetComponent<BlockSortingUtil>();
            sortAnim.BlockSortingLayerName = "Game_Block";
            sortAnim.BlockSortingOrder = sortingOrder;

            LeanTween.delayedCall(
                delay,
                () =>
                {
                    Locator.GetAudio().PlayEffect(sfxEffect);
                    animator.enabled = true;

                    LeanTween.delayedCall(
                        0.5f,
                        () =>
                        {
                            MonoBehaviour.Destroy(container);
                            // The block may have been destroyed during the wait; Unity's null
                            // comparison is true for a destroyed GameObject, so that case is
                            // skipped.
                            if (targetBlock != null)
                            {
                                targetBlock.SetActive(true);
                            }
                            onComplete();
                        }
                    );
                }
            );

            // This matches the timeline: with delay 0.2 it returns 0.7, when the prefab is
            // destroyed and onComplete runs.
            return delay + 0.5f;
        }
    }
}
