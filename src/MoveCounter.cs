/// <summary>
/// Tracks remaining moves, with -1 meaning unlimited: spending and adding leave -1 untouched and
/// HasMovesLeft stays true; otherwise moves remain while the count is positive.
/// </summary>
public class MoveCounter
{
    private int moveCount;
    public MoveCounter(int count)
    {
        moveCount = count;
    }
    public void SpendMoves(int count)
    {
        if (moveCount != -1)
        {
            moveCount -= count;
        }
    }

    public bool HasMovesLeft()
    {
        return (moveCount > 0 || moveCount == -1);
    }
    public int GetMoveCount()
    {
        return moveCount;
    }
    public void AddMoves(int moves)
    {
        if (moveCount != -1)
        {
            moveCount += moves;
        }
    }
}
