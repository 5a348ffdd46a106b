/*
 * Booster that adds three moves to the board's move counter at once, with no effect delay.
 */
namespace Boosters.Implementation
{
	internal class AddMovesBooster : Booster
	{
		private const int NUMBER_OF_MOVES_ADDED= 3;
		private readonly Board board;
		
		public AddMovesBooster(Board board)
		{
			this.board = board;
		}
		
		public void Execute()
		{
            board.GetMoveCounter().AddMoves(NUMBER_OF_MOVES_ADDED);
		}
		
		/// <summary>
		/// A zero delay adds nothing to the total that BoosterController returns.
		/// </summary>
		public float GetDelay()
		{
			return 0;
		}
	}
}
