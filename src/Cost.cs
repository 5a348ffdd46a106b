/*
 * Fixed coin prices for each purchasable item, read by the finance code when it checks or charges
 * a balance.
 */
using System.Collections.Generic;
using com.brataren.tentenworld.finance.transactions;

internal static class Cost {

	private static readonly Dictionary<Item, int> cost = new Dictionary<Item, int>(){
		{ Item.RANDOM_BOOSTER,	70 },
		{ Item.BOOSTER_RANDOM_BOMBS,	70 },
		{ Item.BOOSTER_ADD_MOVES,	50 },
		{ Item.SW_RANDOMBOMBS,	90 },
		{ Item.LIFE_REFILL,	100 },
		{ Item.FACEBOOK_REWARD, 90 },
		{ Item.GATE_UNLOCK,	70 }
	};
	
	/// <summary>
	/// An item missing from the table makes the indexer throw KeyNotFoundException.
	/// </summary>
	public static int GetCost(Item item) { return cost[item]; }
}
