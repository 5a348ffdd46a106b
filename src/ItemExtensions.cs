/// <summary>
/// Classifies items: the three booster items count as boosters, and SW_RANDOMBOMBS is the only
/// second-wind item.
/// </summary>
public static class ItemExtensions {
	
	public static bool IsBooster(Item item) {
		return item == Item.RANDOM_BOOSTER || item == Item.BOOSTER_RANDOM_BOMBS || item == Item.BOOSTER_ADD_MOVES;
	}

	public static bool IsSecondWind(Item item) {
		return item == Item.SW_RANDOMBOMBS;
	}
}
