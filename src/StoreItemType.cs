/// <summary>
/// Store packs named GOLD_140 through GOLD_9500, with values 0 to 4.
/// </summary>
public enum StoreItemType
{
	GOLD_140,
	GOLD_800,
	GOLD_1700,
	GOLD_4500,
	GOLD_9500
}
