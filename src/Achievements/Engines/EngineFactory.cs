/*
 * Maps an achievement's engine type to a new engine built from its id, topic, target value and
 * completion callback; any other type throws.
 */
using UnityEngine;

namespace Achievements.Engines {
public static class EngineFactory {

		public static Engine GetEngine(AchievementData data, System.Action onComplete){
		switch (data.EType) {
		case EngineType.COUNTING: return new Counting (data.Id, data.Topic, data.Value, onComplete);
		case EngineType.VALUE: return new Value(data.Id, data.Topic, data.Value, onComplete);
		default: throw new System.Exception ("Engine Type not implemented.");
		}
	}

}

}
