/*
 * Maps a mode's goal type to a new goal, initialized with the message bus and the mode's data.
 * Types other than Score and CollectItems give null.
 */
using Goals.Implementation;

namespace Goals
{
    static class GoalFactory
    {
        public static Goal GetGoal(Mode goalMode, MessageBus bus)
        {
            switch (goalMode.type)
            {
                case GoalType.Score:
                    {
                        ScoreGoal scoreGoal = new ScoreGoal();
                        // Init subscribes the goal to the bus, so each goal made here starts
                        // listening at once.
                        scoreGoal.Init(bus, goalMode.data);
                        return scoreGoal;
                    }
                case GoalType.CollectItems:
                    {
                        CollectItemGoal collectItemGoal = new CollectItemGoal();
                        collectItemGoal.Init(bus, goalMode.data);
                        return collectItemGoal;
                    }
                default:
                    break;
            }

            return null;
        }
    }
}
