/*
 * Counts how many apples, carrots and durable blocks are destroyed, against targets read from the
 * mode data. Init subscribes to block-kill messages. Each kill of a tracked kind raises its count
 * and publishes a request for the float-to-zero effect at the block's position. When that effect
 * completes, a fresh summary is sent to the UI.
 */
using Blocks;
using Effects;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Goals.Implementation
{
    class CollectItemGoal : Goal, MessageBus.Subscriber
    {
        MessageBus bus;
        /// <summary>
        /// A target stays zero when its key is absent; zero means that kind is not counted,
        /// summarized or required.
        /// </summary>
        int appleTarget;
        int carrotTarget;
        int durableTarget;

        int currentAppleCount;
        int currentCarrotCount;
        int currentDurableCount;

        public CollectItemGoal()
        {
        }

        public void Init(MessageBus messageBus, Dictionary<string, object> data)
        {
            this.bus = messageBus;
            bus.Subscribe(MessageBus.Topic.BLOCK_KILL, this);
            if (data.ContainsKey("apple"))
            {
                // Values arrive as strings, so a non-numeric entry throws FormatException here.
                appleTarget = int.Parse((string)data["apple"]);
            }
            if (data.ContainsKey("carrot"))
            {
                carrotTarget = int.Parse((string)data["carrot"]);
            }
            if (data.ContainsKey("durable"))
            {
                durableTarget = int.Parse((string)data["durable"]);
            }
        }

        public bool IsComplete()
        {
            // An untracked kind has target 0, which any count meets, so only tracked kinds decide
            // completion. Counts may go past targets: target 3 with 5 apples still reads complete.
            return appleTarget <= currentAppleCount && carrotTarget <= currentCarrotCount && durableTarget <= currentDurableCount;
        }

        public void OnEvent(MessageBus.Event anEvent)
        {
            Blocks.Type block = (Blocks.Type)((int)anEvent.data["type"]);
            // A kind counts only when its target is positive, and the else chain counts each block
            // once, under the first test it matches.
            if (block.IsApple() && appleTarget > 0)
            {
                currentAppleCount++;
                // The event origin must be a Blocks.Block; its delay, position and sorting index
                // set the effect's timing and layering.
                Blocks.Block origin = (Blocks.Block)anEvent.origin;
                // The icon type is normalized to APPLE, CARROT or DURABLE1, so FloatBlockToZero
                // chooses a matching sprite.
                requestFloatToZero(Blocks.Type.APPLE, origin.GetDelay(), origin.gameObject.transform.position, origin.GetSortingIndex());
            }
            else if (block.IsCarrot() && carrotTarget > 0)
            {
                currentCarrotCount++;
                Blocks.Block origin = (Blocks.Block)anEvent.origin;
                requestFloatToZero(Blocks.Type.CARROT, origin.GetDelay(), origin.gameObject.transform.position, origin.GetSortingIndex());
            }
            else if (block.IsDurable() && durableTarget > 0)
            {
                currentDurableCount++;
                Blocks.Block origin = (Blocks.Block)anEvent.origin;
                requestFloatToZero(Blocks.Type.DURABLE1, origin.GetDelay(), origin.gameObject.transform.position, origin.GetSortingIndex());
            }
        }

        public Dictionary<string, object> GetSummary()
        {
            Dictionary<string, object> summary = new Dictionary<string, object>
            {
                { "type", GoalType.CollectItems }
            };

            // Only tracked kinds appear, each as a target and current pair; with no targets the
            // summary holds only the type entry.
            if (carrotTarget > 0)
            {
                summary.Add("carrotTarget", carrotTarget);
                summary.Add("currentCarrots", currentCarrotCount);
            }
            if (appleTarget > 0)
            {
                summary.Add("appleTarget", appleTarget);
                summary.Add("currentApples", currentAppleCount);
            }
            if (durableTarget > 0)
            {
                summary.Add("durableTarget", durableTarget);
                summary.Add("currentDurables", currentDurableCount);
            }

            return summary;
        }

        private void requestFloatToZero(Blocks.Type blockType, float delay, Vector3 pos, int sortingOrder)
        {
            // The effect is requested rather than run directly: an event on EFFECTS_REQUEST
            // carries an EffectRequest built from the block's delay, position and sorting order.
            bus.Publish(
                new MessageBus.Event(
                    MessageBus.Topic.EFFECTS_REQUEST,
                    this,
                    new Dictionary<string, object>()
                    {
                        {
                            "request",
                            new EffectRequest(
                                EffectType.FLOAT_TO_ZERO,
                                true,
                                delay,
                                this,
                                new Dictionary<string, object>()
                                {
                                    { "type", blockType },
                                    { "position", pos },
                                    { "sortingOrder", sortingOrder },
                                },
                                ()=> 
                                {
                                    // The UI is notified when the float finishes, not at the kill.
                                    // GetSummary is called at that point, so it also counts any
                                    // kills made while the icon was flying.
                                    UICom.NotifyUI(
                                        GameEvent.COLLECT_ITEM_UPDATE,
                                        GetSummary()
                                    );
                                }
                            )
                        }
                    }
                )
            );
        }
    }
}
