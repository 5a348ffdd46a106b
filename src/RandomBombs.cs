/*
 * Runs a one-time bonus: it adds five moves, picks a number of full cells scaled to the grid area,
 * queues one wait effect per cell that drops a random bomb there, then queues a wait that hits
 * every chosen cell, followed by an empty wait. All steps run inside effect-request callbacks
 * published on the board's message bus.
 */
using com.brataren.audio;
using Effects;
using static MessageBus;
using System.Collections.Generic;
using UnityEngine;

class RandomBombs : ISecondWind {

    private const int MOVE_BONUS = 5;
    private const float TIMER_BTW_BOMBS = 0.3f;
    private const float DELAY_BEFORE_EXPLOSION = 1.5f;

    private readonly Board board;

    public RandomBombs(Board board) {
        this.board = board;
    } 

    public void Execute() {
        board.GetMoveCounter().AddMoves(MOVE_BONUS);

        List<GridBlock> positions = board.GetGrid().GetRandomFullPriorityGridBlocks(getBombCount());

        foreach (GridBlock pos in positions) {
            // Coordinates are read now, when the effect is queued, and captured by the callback.
            int tempX = pos.GetX();
            int tempY = pos.GetY();
            requestEffect(EffectType.WAIT_ON_QUEUE, false, TIMER_BTW_BOMBS, null, () => {
                Locator.GetAudio().PlayEffect(Effect.SFX_ENDGAME_BONUS);
                board.PlaceSpell(getRandomPlacementSpell(), tempX, tempY, true);
            } );
        }

        requestEffect(EffectType.WAIT_ON_QUEUE, false, DELAY_BEFORE_EXPLOSION, null, () => {
            foreach (GridBlock pos in positions) {
                board.PlaceSpell(SpellType.HIT_SINGLE, pos.GetX(), pos.GetY(), true);
            }
        } );
        requestEffect(EffectType.WAIT_ON_QUEUE, false, DELAY_BEFORE_EXPLOSION, null, () => {
        });
    }

    private SpellType getRandomPlacementSpell() {
        // Range(0, 101) yields 0-100, so the first three bomb types get 25 values each and the
        // cross bomb gets 26.
        int rand = UnityEngine.Random.Range(0, 101);
        return rand < 25 ? SpellType.PLACE_AREA_BOMB :
               rand < 50 ? SpellType.PLACE_HORIZONTAL_BOMB :
               rand < 75 ? SpellType.PLACE_VERTICAL_BOMB :
                           SpellType.PLACE_CROSS_BOMB;
    }

    private void requestEffect(EffectType effect, bool parallel, float delay, 
                               Dictionary<string, object> parameters, System.Action onComplete) {
        board.GetMessageBus().Publish(new Event(Topic.EFFECTS_REQUEST, this, new Dictionary<string, object> {
            {"request", new EffectRequest(effect, parallel, delay, this, parameters, onComplete)}
        }));
    }

    private int getBombCount() {
        GridBlock[][] blocks = board.GetGrid().GetGridBlocks();
        int count = blocks.Length * blocks[0].Length;
        // Integer division, using the first row's length for every row: an 8 by 8 grid gives 64 /
        // 20 = 3, plus 1, so 4 bombs.
        return Mathf.FloorToInt(count / 20 + 1);
    }
}
