namespace Achievements.Engines {
/// <summary>
/// Achievement engine that adds up the steps reported for its topic and fires its callback once the
/// count reaches targetValue. The count is kept in the DB, so it runs on across sessions.
/// </summary>
public class Counting : Engine {

	int id;
	System.Action onCountReached;
	int targetValue;
	AchievementTopic topic;

	public Counting(int id, AchievementTopic topic, int targetValue, System.Action onCountReached){
		this.id = id;
		this.topic = topic;
		this.onCountReached = onCountReached;
		this.targetValue = targetValue;
	}

	public bool IsRelevant (AchievementTopic topic) {
		return this.topic == topic;
	}

	public bool IsEngineOf(int id) {
		return this.id == id;
	}

	public void Trigger(int step){
		string key = "achievement_count_" + id;
		int count = Locator.GetDB().GetInt(key, 0) + step;
		Locator.GetDB().SetInt(key, count);
		if (count >= targetValue) {
			onCountReached ();
		}
	}

}

}
