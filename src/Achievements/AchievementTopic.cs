/*
 * Topics an achievement engine checks itself against through Engine.IsRelevant.
 */
namespace Achievements{
	public enum AchievementTopic {
		BASIC_BLOCKS,
		STARS,
		REMOVE_SINGLE_LINES,
		REMOVE_DOUBLE_LINES,
		REMOVE_TRIPLE_LINES,
		COLLECT_FRUITS,
		EGG_HUNT,
		BREAK_STONES,
		GATES,
		SEND_LIFE_TO_FRIENDS
	}
}
