/// <summary>
/// Pairs a booster item with its price and booster type.
/// </summary>
struct BoosterSortStruct
{
    public Item item;
    public int itemPrice;
    public Boosters.BoosterType type;
}
