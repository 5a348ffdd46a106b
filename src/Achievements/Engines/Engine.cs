/*
 * Achievement engine contract: advance by a step, and match by topic or id.
 */
namespace Achievements.Engines{

	public interface Engine {
		
		void Trigger(int step);	
		
		bool IsRelevant(AchievementTopic topic);

		bool IsEngineOf(int id);	
	}
}
