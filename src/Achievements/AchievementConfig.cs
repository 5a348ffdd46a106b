/*
 * Holds the fixed table of achievement definitions as one static array of AchievementData entries,
 * 35 in all with Ids 1 to 35 in order, grouped by topic. Each entry pairs a topic and an engine
 * type with a threshold Value and the identifiers used on the Play Services and Game Center side.
 * Within each topic the tiers run from the lowest threshold to the highest, for example STARS at
 * 50, 100, 300, 700 and 1000. Every entry starts in the ACTIVE state, because the constructor sets
 * it rather than taking it as an argument.
 */
using UnityEngine;
using Achievements;
using Achievements.Engines;

namespace Achievements
{
    /// <summary>
    /// The class has no methods; other code reads the table directly through the Achievements
    /// field.
    /// </summary>
    public static class AchievementConfig
    {
        /// <summary>
        /// readonly fixes only the array reference, so the entries and their public fields, such as
        /// State, can still be changed at run time by any code that reads them. All entries use the
        /// COUNTING engine except the five GATES tiers, which use VALUE with thresholds 21, 41, 61,
        /// 81 and 101.
        /// </summary>
        public readonly static AchievementData[] Achievements = {
            
            //BASIC_BLOCKS
            new AchievementData(1, AchievementTopic.BASIC_BLOCKS, EngineType.COUNTING, 1000, "PLAY_SERVICES_ACHIEVEMENT_ID_01", "basic_blocks_1"),
            new AchievementData(2, AchievementTopic.BASIC_BLOCKS, EngineType.COUNTING, 10000, "PLAY_SERVICES_ACHIEVEMENT_ID_02", "basic_blocks_2"),
            new AchievementData(3, AchievementTopic.BASIC_BLOCKS, EngineType.COUNTING, 1000000, "PLAY_SERVICES_ACHIEVEMENT_ID_03", "basic_blocks_3"),
            
            //STARS
            new AchievementData(4, AchievementTopic.STARS, EngineType.COUNTING, 50, "PLAY_SERVICES_ACHIEVEMENT_ID_04", "stars_1"),
            new AchievementData(5, AchievementTopic.STARS, EngineType.COUNTING, 100, "PLAY_SERVICES_ACHIEVEMENT_ID_05", "stars_2"),
            new AchievementData(6, AchievementTopic.STARS, EngineType.COUNTING, 300, "PLAY_SERVICES_ACHIEVEMENT_ID_06", "stars_3"),
            new AchievementData(7, AchievementTopic.STARS, EngineType.COUNTING, 700, "PLAY_SERVICES_ACHIEVEMENT_ID_07", "stars_4"),
            new AchievementData(8, AchievementTopic.STARS, EngineType.COUNTING, 1000, "PLAY_SERVICES_ACHIEVEMENT_ID_08", "stars_5"),
            
            //REMOVE_SINGLE_LINES
            new AchievementData(9, AchievementTopic.REMOVE_SINGLE_LINES, EngineType.COUNTING, 1000, "PLAY_SERVICES_ACHIEVEMENT_ID_09", "remove_single_lines_1"),
            new AchievementData(10, AchievementTopic.REMOVE_SINGLE_LINES, EngineType.COUNTING, 5000, "PLAY_SERVICES_ACHIEVEMENT_ID_10", "remove_single_lines_2"),
            new AchievementData(11, AchievementTopic.REMOVE_SINGLE_LINES, EngineType.COUNTING, 10000, "PLAY_SERVICES_ACHIEVEMENT_ID_11", "remove_single_lines_3"),
            new AchievementData(12, AchievementTopic.REMOVE_SINGLE_LINES, EngineType.COUNTING, 25000, "PLAY_SERVICES_ACHIEVEMENT_ID_12", "remove_single_lines_4"),

            //REMOVE_DOUBLE_LINES
            new AchievementData(13, AchievementTopic.REMOVE_DOUBLE_LINES, EngineType.COUNTING, 50, "PLAY_SERVICES_ACHIEVEMENT_ID_13", "remove_double_lines_1"),
            new AchievementData(14, AchievementTopic.REMOVE_DOUBLE_LINES, EngineType.COUNTING, 500, "PLAY_SERVICES_ACHIEVEMENT_ID_14", "remove_double_lines_2"),
            new AchievementData(15, AchievementTopic.REMOVE_DOUBLE_LINES, EngineType.COUNTING, 1000, "PLAY_SERVICES_ACHIEVEMENT_ID_15", "remove_double_lines_3"),
            
            //REMOVE_TRIPLE_LINES
            new AchievementData(16, AchievementTopic.REMOVE_TRIPLE_LINES, EngineType.COUNTING, 50, "PLAY_SERVICES_ACHIEVEMENT_ID_16", "remove_triple_lines_1"),
            new AchievementData(17, AchievementTopic.REMOVE_TRIPLE_LINES, EngineType.COUNTING, 250, "PLAY_SERVICES_ACHIEVEMENT_ID_17", "remove_triple_lines_2"),
            new AchievementData(18, AchievementTopic.REMOVE_TRIPLE_LINES, EngineType.COUNTING, 1500, "PLAY_SERVICES_ACHIEVEMENT_ID_18", "remove_triple_lines_3"),
            
            //COLLECT_FRUITS
            new AchievementData(19, AchievementTopic.COLLECT_FRUITS, EngineType.COUNTING, 100, "PLAY_SERVICES_ACHIEVEMENT_ID_19", "collect_fruits_1"),
            new AchievementData(20, AchievementTopic.COLLECT_FRUITS, EngineType.COUNTING, 500, "PLAY_SERVICES_ACHIEVEMENT_ID_20", "collect_fruits_2"),
            new AchievementData(21, AchievementTopic.COLLECT_FRUITS, EngineType.COUNTING, 1000, "PLAY_SERVICES_ACHIEVEMENT_ID_21", "collect_fruits_3"),
            
            //EGG_HUNT
            new AchievementData(22, AchievementTopic.EGG_HUNT, EngineType.COUNTING, 100, "PLAY_SERVICES_ACHIEVEMENT_ID_22", "egg_hunt_1"),
            new AchievementData(23, AchievementTopic.EGG_HUNT, EngineType.COUNTING, 500, "PLAY_SERVICES_ACHIEVEMENT_ID_23", "egg_hunt_2"),
            new AchievementData(24, AchievementTopic.EGG_HUNT, EngineType.COUNTING, 1000, "PLAY_SERVICES_ACHIEVEMENT_ID_24", "egg_hunt_3"),
            
            //BREAK_STONES
            new AchievementData(25, AchievementTopic.BREAK_STONES, EngineType.COUNTING, 100, "PLAY_SERVICES_ACHIEVEMENT_ID_25", "break_stones_1"),
            new AchievementData(26, AchievementTopic.BREAK_STONES, EngineType.COUNTING, 1000, "PLAY_SERVICES_ACHIEVEMENT_ID_26", "break_stones_2"),
            new AchievementData(27, AchievementTopic.BREAK_STONES, EngineType.COUNTING, 10000, "PLAY_SERVICES_ACHIEVEMENT_ID_27", "break_stones_3"),

            //GATES
            new AchievementData(28, AchievementTopic.GATES, EngineType.VALUE, 21, "PLAY_SERVICES_ACHIEVEMENT_ID_28", "gates_1"),
            new AchievementData(29, AchievementTopic.GATES, EngineType.VALUE, 41, "PLAY_SERVICES_ACHIEVEMENT_ID_29", "gates_2"),
            new AchievementData(30, AchievementTopic.GATES, EngineType.VALUE, 61, "PLAY_SERVICES_ACHIEVEMENT_ID_30", "gates_3"),
            new AchievementData(31, AchievementTopic.GATES, EngineType.VALUE, 81, "PLAY_SERVICES_ACHIEVEMENT_ID_31", "gates_4"),
            new AchievementData(32, AchievementTopic.GATES, EngineType.VALUE, 101, "PLAY_SERVICES_ACHIEVEMENT_ID_32", "gates_5"),
            
            //SEND LIFE TO FRIENDS
            new AchievementData(33, AchievementTopic.SEND_LIFE_TO_FRIENDS, EngineType.COUNTING, 1, "PLAY_SERVICES_ACHIEVEMENT_ID_33", "send_life_to_friends_1"),
            new AchievementData(34, AchievementTopic.SEND_LIFE_TO_FRIENDS, EngineType.COUNTING, 50, "PLAY_SERVICES_ACHIEVEMENT_ID_34", "send_life_to_friends_2"),
            new AchievementData(35, AchievementTopic.SEND_LIFE_TO_FRIENDS, EngineType.COUNTING, 100, "PLAY_SERVICES_ACHIEVEMENT_ID_35", "send_life_to_friends_3")
        };
    }

    /// <summary>
    /// One achievement tier, holding its identity, its topic, how progress is judged (EType), its
    /// threshold, its current state and its per-platform identifiers.
    /// </summary>
    public class AchievementData
    {
        /// <summary>
        /// Table Ids are unique and run 1 to 35 in array order, so an entry's Id is its array index
        /// plus one.
        /// </summary>
        public int Id;
        public AchievementTopic Topic;
        /// <summary>
        /// Not a constructor parameter; every new instance starts as ACTIVE, and later changes must
        /// be made on this field.
        /// </summary>
        public AchievementState State;
        /// <summary>
        /// Picks the engine kind for this tier; the table uses only COUNTING and VALUE.
        /// </summary>
        public Achievements.Engines.EngineType EType;
        /// <summary>
        /// The threshold for this tier, for example 1000 for basic_blocks_1 and 1000000 for
        /// basic_blocks_3.
        /// </summary>
        public int Value;
        /// <summary>
        /// Identifier for Play Services; each table entry gives a distinct string.
        /// </summary>
        public string PlayServicesId;
        /// <summary>
        /// Identifier for Game Center, formed in the table as the topic name in lower case plus the
        /// tier number, such as stars_2.
        /// </summary>
        public string GameCenterId;

        /// <summary>
        /// Parameters come in the order id, topic, engineType, value, playServicesId, gameCenterId,
        /// while the fields are assigned in a different order; the table rows depend on this
        /// parameter order.
        /// </summary>
        public AchievementData(int id, AchievementTopic topic, Achievements.Engines.EngineType engineType, int value, string playServicesId, string gameCenterId)
        {
            Id = id;
            EType = engineType;
            State = AchievementState.ACTIVE;
            Topic = topic;
            Value = value;
            PlayServicesId = playServicesId;
            GameCenterId = gameCenterId;
        }
    }
}
