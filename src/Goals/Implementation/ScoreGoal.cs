/*
 * Keeps the latest score from SCORE_UPDATE messages and counts as complete once that score reaches
 * the target from the mode data.
 */
using Effects;
using System;
using System.Collections.Generic;

namespace Goals.Implementation
{
    class ScoreGoal : Goal, MessageBus.Subscriber
    {
        MessageBus bus;
        int scoreTarget;
        int lastScore;

        public ScoreGoal()
        {
        }

        public void Init(MessageBus messageBus, Dictionary<string, object> data)
        {
            this.bus = messageBus;
            bus.Subscribe(MessageBus.Topic.SCORE_UPDATE, this);
            // The target must be present as a string; a missing key or non-numeric value throws
            // here.
            scoreTarget = int.Parse((string)data["target"]);
        }

        public bool IsComplete()
        {
            return scoreTarget <= lastScore;
        }

        public void OnEvent(MessageBus.Event anEvent)
        {
            // Each event replaces the stored score, so the latest value counts, not the highest.
            lastScore = (int)anEvent.data["score"];
        }

        public Dictionary<string, object> GetSummary()
        {
            Dictionary<string, object> summary = new Dictionary<string, object>
            {
                { "type", GoalType.Score },
                { "current", lastScore },
                { "target", scoreTarget }
            };

            return summary;
        }
    }
}
