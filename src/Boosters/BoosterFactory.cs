/*
 * Maps a BoosterType to a new booster bound to the given board.
 */
using System;
using Boosters.Implementation;

namespace Boosters
{
	internal static class BoosterFactory
	{
		public static Booster GetBooster(Board board, BoosterType type)
		{
			switch (type)
			{
				case BoosterType.PlaceBombsBooster:
					return new PlaceBombsBooster(board);

				case BoosterType.AddMoves:
					return new AddMovesBooster(board);

				// None returns null instead of throwing, so callers must check for it before
				// calling Execute; types without a case throw.
				case BoosterType.None:
					return null;

				default:
					throw new Exception("Booster not implemented.");
			}
		}
	}
}
