/*
 * Achievement engine that calls its callback when a reported value equals its target exactly.
 */
using UnityEngine;

namespace Achievements.Engines {
public class Value : Engine {

	int id;
	System.Action onValueReached;
	int targetValue;
	AchievementTopic topic;

	public Value(int id, AchievementTopic topic, int targetValue, System.Action onValueReached){
				this.id = id;
				this.topic = topic;
				this.onValueReached = onValueReached;
				this.targetValue = targetValue;
		}

		public bool IsRelevant (AchievementTopic topic) {
				return this.topic == topic;
		}

		public bool IsEngineOf(int id) {
				return this.id == id;
		}

	/// <summary>
	/// Fires on every matching call. For example, with a target of 10, Trigger(9) and Trigger(11)
	/// do nothing, and each Trigger(10) calls back.
	/// </summary>
	public void Trigger(int value){
		if (value == targetValue) {
			onValueReached ();
		}
	}

}

}
