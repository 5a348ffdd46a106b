/*
 * Shows one goal counter per item to collect when the level goal is CollectItems, spawning each
 * from a Resources prefab and keeping it in goalItems. UpdateGoal passes current and target counts
 * from a stats dictionary to the item whose type string matches, and Clear destroys them all.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class InGameGoal : MonoBehaviour
{
	readonly List<InGameGoalItem> goalItems = new List<InGameGoalItem>();

	/// <summary>
	/// Rebuilds from scratch. Only CollectItems mode creates items, one per data entry, and each value is
	/// the target as a string: "12" shows "0/12".
	/// </summary>
	public void Build(Goals.Mode goalMode)
	{
		Clear();

		if (goalMode.type == Goals.GoalType.CollectItems)
		{
			foreach (KeyValuePair<string, object> entry in goalMode.data)
			{
				GameObject go = Instantiate(Resources.Load("UI/PopUp/HD/InGameGoalItem"), Vector3.zero, Quaternion.identity) as GameObject;
				InGameGoalItem goalItem = go.GetComponent<InGameGoalItem>();

				goalItem.SetGoal(entry.Key);
				// The entry value must be a boxed string holding an integer: any other object type
				// makes the cast throw, and non-numeric text makes int.Parse throw.
				goalItem.SetGoalText(0, int.Parse((string) goalMode.data[entry.Key]));
				go.transform.SetParent(transform, false);
				goalItems.Add(goalItem);

				go.transform.localScale = Vector3.one;
			}
		}
	}

	public void UpdateGoal(Dictionary<string, object> itemGoal)
	{
		if (itemGoal.ContainsKey("currentCarrots"))
		{
			// When a current key is present its target key must be too, and both must hold boxed
			// ints, or the lookup or unboxing throws; a goal with no matching item is skipped.
			InGameGoalItem goalItem = goalItems.Find(x => x.itemType == "carrot");
			if (goalItem != null)
			{
				goalItem.UpdateGoal((int) itemGoal["currentCarrots"], (int) itemGoal["carrotTarget"]);
			}
		}

		if (itemGoal.ContainsKey("currentApples"))
		{
			InGameGoalItem goalItem = goalItems.Find(x => x.itemType == "apple");
			if (goalItem != null)
			{
				goalItem.UpdateGoal((int) itemGoal["currentApples"], (int) itemGoal["appleTarget"]);
			}
		}

		if (itemGoal.ContainsKey("currentDurables"))
		{
			InGameGoalItem goalItem = goalItems.Find(x => x.itemType == "durable");
			if (goalItem != null)
			{
				goalItem.UpdateGoal((int) itemGoal["currentDurables"], (int) itemGoal["durableTarget"]);
			}
		}
	}

	public void Clear()
	{
		foreach (InGameGoalItem goalItem in goalItems)
		{
			Destroy(goalItem.gameObject);
		}
		goalItems.Clear();
	}
}
