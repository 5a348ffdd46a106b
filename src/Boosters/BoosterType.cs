/*
 * Lists the booster kinds; None is the default zero value.
 */
namespace Boosters
{
	public enum BoosterType
	{
		None,
		PlaceBombsBooster,
		AddMoves
	}
}
