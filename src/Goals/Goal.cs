/*
 * Declares a goal contract that gets a message bus and keyed data in Init, then reports completion
 * and a summary, along with the goal types.
 */
using System.Collections.Generic;

namespace Goals {

	public interface Goal {

		void Init (MessageBus messageBus, Dictionary<string,object> data);

		bool IsComplete ();

		Dictionary<string,object> GetSummary ();
	}

	public enum GoalType {
		CollectItems,
		Score		
	}
}
