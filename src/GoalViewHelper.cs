using System;
using System.Collections.Generic;
using Goals;

public class GoalViewHelper
{

	/// <summary>
	/// Each goal counts done once current reaches its target. An unknown type throws, and
	/// if no result of the matching type exists the lookup returns null and the indexer throws.
	/// </summary>
	public static bool isDone( string goalType, List<Dictionary<string, object>> goalResults )
	{
		bool done = false;
		switch( goalType )
		{
			// Values are stored as objects and are cast to integers here.
			case "carrot":
			{
				// Carrots, apples and durables all read from the single CollectItems result, each
				// with its own key pair.
				Dictionary<string, object> dictionaryForGoalType = GetDictionaryForGoalType( GoalType.CollectItems, goalResults );
				done = ( (int)dictionaryForGoalType[ "currentCarrots" ] >= (int)dictionaryForGoalType[ "carrotTarget" ] );
				break;
			}
			case "apple":
			{
				Dictionary<string, object> dictionaryForGoalType = GetDictionaryForGoalType( GoalType.CollectItems, goalResults );
				done = ( (int)dictionaryForGoalType[ "currentApples" ] >= (int)dictionaryForGoalType[ "appleTarget" ] );
				break;
			}
			case "durable":
			{
				Dictionary<string, object> dictionaryForGoalType = GetDictionaryForGoalType( GoalType.CollectItems, goalResults );
				done = ( (int)dictionaryForGoalType[ "currentDurables" ] >= (int)dictionaryForGoalType[ "durableTarget" ] );
				break;
			}
			case "target":
			{
				Dictionary<string, object> dictionaryForGoalType = GetDictionaryForGoalType( GoalType.Score, goalResults );
				done = ( (int)dictionaryForGoalType[ "current" ] >= (int)dictionaryForGoalType[ "target" ] );
				break;
			}
			default:
				throw new NotImplementedException( "No Sprite for goal type : " + goalType );
		}
        return done;
    }

    /// <summary>
    /// Returns the first result whose "type" int equals the goal type, or null if none; later
    /// duplicates are ignored.
    /// </summary>
    private static Dictionary<string,object> GetDictionaryForGoalType(GoalType type, List<Dictionary<string,object>> goalResults)
    {
        Dictionary<string,object> returnObj = null;
        for(int i = 0; i < goalResults.Count; i++)
        {
            if( (int)goalResults[i]["type"] == (int)type )
            { 
                returnObj = goalResults[i];
                break;
            }
        }
        return returnObj;
    }
}
