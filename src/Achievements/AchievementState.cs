/*
 * Two states an achievement can be in: active or completed.
 */
namespace Achievements {
	public enum AchievementState {
		ACTIVE,
		COMPLETED
	}
}
