/*
 * Tracks achievements by keeping one engine for each achievement whose stored state is still
 * ACTIVE; Start builds these from AchievementConfig and the DB. Trigger passes a topic's value to
 * every engine that claims that topic. An engine reaching its goal, or an outside completion by
 * store id, goes through complete, which saves the state, drops the engine and tells the
 * listeners. Until Start runs the engine list is empty, so Trigger does nothing.
 */
using System;
using System.Collections.Generic;
using Achievements.Engines;

namespace Achievements
{
    /// <summary>
    /// Runs one engine per achievement still ACTIVE in AchievementConfig. A completed achievement
    /// is stored in the DB, drops its engine and is announced to the completion listeners with its
    /// Play Services and Game Center ids.
    /// </summary>
    internal class AchievementProvider : Achievement, Provider
    {
        private const string STATE_KEY = "achievement_state_";

        private List<Engine> engines = new List<Engine>();
        private List<Action<string, string>> listeners = new List<Action<string, string>>();

        public void Start()
        {
            foreach (AchievementData data in AchievementConfig.Achievements)
            {
                // A missing key defaults to ACTIVE, so on a fresh DB every achievement gets an
                // engine.
                data.State = (AchievementState)Locator.GetDB().GetInt(STATE_KEY + data.Id, (int)AchievementState.ACTIVE);
                if (data.State == AchievementState.ACTIVE)
                {
                    // This is the value the completion callback captures, so each engine completes
                    // its own achievement.
                    AchievementData achievement = data;
                    engines.Add(EngineFactory.GetEngine(data, () => complete(achievement)));
                }
            }
        }

        public void Destroy()
        {
            engines.Clear();
            listeners.Clear();
        }

        public void Trigger(AchievementTopic topic, int value)
        {
            // Loops over a copy because an engine that reaches its goal calls complete, which
            // removes engines from this list during the loop.
            foreach (Engine engine in engines.ToArray())
            {
                if (engine.IsRelevant(topic))
                {
                    engine.Trigger(value);
                }
            }
        }

        public List<string> GetCompletedPlayServicesAchievementIds()
        {
            return getCompleted().ConvertAll(data => data.PlayServicesId);
        }

        public List<string> GetCompletedGameCenterAchievementIds()
        {
            return getCompleted().ConvertAll(data => data.GameCenterId);
        }

        public void AddCompletionListener(Action<string, string> listener) { listeners.Add(listener); }

        public void RemoveCompletionListener(Action<string, string> listener) { listeners.Remove(listener); }

        public void CompleteAchievementByGameCenterId(string gameCenterId)
        {
            foreach (AchievementData data in AchievementConfig.Achievements)
            {
                // The ACTIVE check stops an already completed achievement from being stored and
                // announced a second time.
                if (data.GameCenterId == gameCenterId && data.State == AchievementState.ACTIVE)
                    complete(data);
            }
        }

        public void CompleteAchievementByPlayServicesId(string playServicesId)
        {
            foreach (AchievementData data in AchievementConfig.Achievements)
            {
                if (data.PlayServicesId == playServicesId && data.State == AchievementState.ACTIVE)
                    complete(data);
            }
        }

        private List<AchievementData> getCompleted()
        {
            // Reads the State held on each AchievementData in memory, not the DB.
            return new List<AchievementData>(AchievementConfig.Achievements).FindAll(data => data.State == AchievementState.COMPLETED);
        }

        private void complete(AchievementData data)
        {
            data.State = AchievementState.COMPLETED;
            // Written with flush true so the completion is saved at once.
            Locator.GetDB().SetInt(STATE_KEY + data.Id, (int)AchievementState.COMPLETED, true);
            engines.RemoveAll(engine => engine.IsEngineOf(data.Id));
            // Loops over a copy so a listener can remove itself while it is being called.
            foreach (Action<string, string> listener in listeners.ToArray())
            {
                listener(data.PlayServicesId, data.GameCenterId);
            }
        }
    }
}
