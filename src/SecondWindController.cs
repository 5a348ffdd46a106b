/*
 * Offers a single second-wind choice per game: the factory builds the strategy for the configured
 * type, and ChooseSecondWind either runs it or just refreshes the board.
 */
using com.brataren.audio;
using System;

class SecondWindController {

    private bool secondWindUsed;
    private SecondWindType type;
    private ISecondWind secondWind;
    private Board board;

    public SecondWindController(Board board, SecondWindType type) {
        this.board = board;
        this.type = type;

        this.secondWind = SecondWindFactory.GetSecondWind(board, type);
    }

    public bool IsAvailable() {
        // False once a choice has been made either way, and always false for None, which has no
        // strategy.
        return !secondWindUsed && type != SecondWindType.None;
    }

    public SecondWindType GetSecondWindType() {
        return type;
    }

    public void ChooseSecondWind(bool use) {
        // Marked used before branching, so declining also spends the second wind.
        secondWindUsed = true;
        if (use) {
            Locator.GetAudio().PlayEffect(Effect.SFX_BOOSTER_USE);
            secondWind.Execute();
        } else {
            board.UpdateBoard();
        }
    }
}

public static class SecondWindFactory {

    public static ISecondWind GetSecondWind(Board board, SecondWindType type) {
        switch (type) {
            case SecondWindType.RandomBombs:
                return new RandomBombs(board);
            case SecondWindType.None:
                return null;
            default:
                throw new Exception("SecondWind not implemented.");
        }
    }
}
