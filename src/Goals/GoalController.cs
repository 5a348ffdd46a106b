/*
 * Builds one goal per mode through GoalFactory and reports on them as a group. The level is
 * complete only when every goal is, and the summary holds each goal's own summary in mode order.
 */
using System.Collections.Generic;

namespace Goals
{
    class GoalController
    {
        Goal[] goals;

        public GoalController(List<Mode> goalModes, MessageBus bus)
        {
            goals = new Goal[goalModes.Count];
            for (int i = 0; i < goals.Length; i++)
            {
                goals[i] = GoalFactory.GetGoal(goalModes[i], bus);
            }
        }

        public bool IsComplete()
        {
            bool temp = true;
            // Stops at the first incomplete goal; with no modes it returns true.
            for (int i = 0; i < goals.Length && temp; i++)
            {
                temp = temp && goals[i].IsComplete();
            }

            return temp;
        }

        public List<Dictionary<string, object>> GetSummary()
        {
            List<Dictionary<string, object>> summary = new List<Dictionary<string, object>>();
            for (int i = 0; i < goals.Length; i++)
            {
                // The list keeps the same order as the modes passed to the constructor.
                summary.Add(goals[i].GetSummary());
            }

            return summary;
        }
    }
}
