/*
 * Translates a booster type into its Item; BoosterType.None maps to RANDOM_BOOSTER, and any
 * unmapped type throws on lookup.
 */
using System.Collections.Generic;
using Boosters;

public class ItemMap {

	public static Dictionary<BoosterType, Item> BoosterTypeToItem = new Dictionary<BoosterType, Item>()
	{
		{ BoosterType.AddMoves,			Item.BOOSTER_ADD_MOVES },
		{ BoosterType.PlaceBombsBooster,Item.BOOSTER_RANDOM_BOMBS },
		{ BoosterType.None,				Item.RANDOM_BOOSTER }
	};
	
}
