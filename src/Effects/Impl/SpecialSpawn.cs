/*
 * Reveals a new special block. After the delay, a spawn prefab plays its animation at the block
 * position for 0.48 s. Its animator is then removed and its sprite set to the block's base sprite.
 * That sprite scales from zero to 1.1, settles to 0.95 and then to 1, with a sound at the peak.
 * Finally the prefab is destroyed and onComplete runs.
 */
using com.brataren.audio;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Effects.Impl
{
    class SpecialSpawn : Effect
    {
        Action onComplete;
        float delay;
        Vector3 startPos;
        Blocks.Type block;
        int sortingOrder;
        EffectController controller;

        public SpecialSpawn()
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
            LeanTween.delayedCall(
                delay,
                () =>
                {
                    GameObject specialSpawnContainer = (GameObject)MonoBehaviour.Instantiate(
                        Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Effects/SpecialSpawn/SpecialSpawn"),
                        startPos,
                        Quaternion.identity
                    );
                    SpriteRenderer specialSpawnSpriteRenderer = specialSpawnContainer.GetComponent<SpriteRenderer>();
                    // The sorting order comes from the data, so the effect draws at the block's
                    // layer.
                    specialSpawnSpriteRenderer.sortingOrder = sortingOrder;
                    LeanTween.delayedCall(
                        0.48f,
                        () =>
                        {
                            // The animator is removed before the sprite and scale are set, so its
                            // animation cannot change them afterwards.
                            MonoBehaviour.Destroy(specialSpawnSpriteRenderer.GetComponent<Animator>());
                            specialSpawnSpriteRenderer.sprite = BlockRendererConfigurator.GetBaseSprite(block);
                            // Starting from zero scale makes the base sprite grow in rather than
                            // appear at once.
                            specialSpawnContainer.transform.localScale = Vector3.zero;
                            LeanTween.scale(specialSpawnContainer, 1.1f * Vector3.one, 0.1f).setOnComplete(() =>
                            {
                                Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_SPECIAL_SPAWN);
                                LeanTween.scale(specialSpawnContainer, 0.95f * Vector3.one, 0.05f).setOnComplete(() =>
                                {
                                    LeanTween.scale(specialSpawnContainer, Vector3.one, 0.05f).setOnComplete(() =>
                                    {
                                        MonoBehaviour.Destroy(specialSpawnContainer);
                                        onComplete();
                                    });
                                });
                            });
                        }
                    );
                }
            );

            // The timeline after the delay is 0.48 + 0.1 + 0.05 + 0.05 = 0.68 s, ending when
            // onComplete fires.
            return delay + 0.68f;
        }
    }
}
