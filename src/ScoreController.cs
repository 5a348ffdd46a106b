/*
 * Keeps the running score by listening to block kills, durable hits, line clears and spent extra
 * moves on the message bus, converting each into points. Every change goes through addScore, which
 * publishes the new total as SCORE_UPDATE; line clears also request a scrolling text showing the
 * points at the cleared blocks' average position.
 */
using com.brataren.analytics;
using Effects;
using static MessageBus;
using System.Collections.Generic;
using UnityEngine;

class ScoreController : Subscriber {

    private const int POINTS_PER_BLOCK_CLEAR = 10;
    private const int POINTS_PER_HIT_DURABLE = 50;
    private const int POINTS_PER_DESTROY_DURABLE = 30;
    private const int POINTS_PER_AREA_BOMB = 50;
    private const int POINTS_PER_HORIZONTAL_BOMB = 100;
    private const int POINTS_PER_VERTICAL_BOMB = 100;
    private const int POINTS_PER_CROSS_BOMB = 250;
    private const int POINTS_PER_SPREAD_BOMB = 600;
    private const int POINTS_PER_NUKE_BOMB = 1000;

    /// <summary>
    /// Only addScore changes this value.
    /// </summary>
    private int score = 0;
    private readonly MessageBus messageBus;

    public ScoreController(MessageBus messageBus) {
        this.messageBus = messageBus;
        this.messageBus.Subscribe(Topic.BLOCK_KILL, this);
        this.messageBus.Subscribe(Topic.BLOCK_HIT, this);
        this.messageBus.Subscribe(Topic.DESTROY_LINE, this);
        this.messageBus.Subscribe(Topic.EXTRA_MOVE_SPENT, this);

        // Publishes an initial SCORE_UPDATE carrying 0 before any event arrives.
        addScore(0);
    }

    public int GetScore() {
        return score;
    }

    /// <summary>
    /// Any other topic falls through without scoring.
    /// </summary>
    public void OnEvent(Event anEvent) {
        switch (anEvent.topic) {
            case Topic.BLOCK_KILL:
                onBlockDestroy(anEvent);
                break;
            case Topic.BLOCK_HIT:
                onBlockHit(anEvent);
                break;
            case Topic.DESTROY_LINE:
                onLineDestroy(anEvent);
                break;
            case Topic.EXTRA_MOVE_SPENT:
                onExtraMoveSpent(anEvent);
                break;
        }
    }

    private void onExtraMoveSpent(Event anEvent) {
        // Each spent extra move is worth a flat 100 points.
        addScore(100);
    }

    private void onLineDestroy(Event anEvent) {
        // The "strings" entry must be a List<List<GridBlock>>, or the cast throws; each inner list
        // is one cleared line.
        List<List<GridBlock>> strings = (List<List<GridBlock>>)anEvent.data["strings"];

        // Lines multiply each other: every block scores 10 times the number of lines, so two lines
        // of 8 give 20 * 8 * 2 = 320 while one line of 8 gives 80.
        int scorePerString = strings.Count * POINTS_PER_BLOCK_CLEAR;
        int localScore = 0;
        for (int i = 0; i < strings.Count; i++) {
            int stringScore = scorePerString * strings[i].Count ;
            localScore += stringScore;
        }
        addScore(localScore);
        requestScrollingText(localScore.ToString(), Color.white, getOrigin(strings));
    }

    /// <summary>
    /// Averages the world x and y of every block across all lines into the text origin; z is fixed
    /// at 0.
    /// </summary>
    private Vector3 getOrigin(List<List<GridBlock>> strings) {
        float x = 0;
        float y = 0;
        int counter = 0;
        foreach (List<GridBlock> blocks in strings) {
            foreach (GridBlock block in blocks) {
                x += block.gameObject.transform.position.x;
                y += block.gameObject.transform.position.y;
                counter++;
            }
        }
        return new Vector3(x/counter, y/counter, 0);
    }

    private void onBlockDestroy(Event anEvent) {
        // The type is unboxed as int, then cast to the enum.
        Blocks.Type type = (Blocks.Type)(int)anEvent.data["type"];
        switch (type) {
            // Plain color blocks score 10, durable blocks 30 when destroyed, and each bomb type
            // its own constant; other types add nothing.
            case Blocks.Type.RANDOM_COLOR:
            case Blocks.Type.RED:
            case Blocks.Type.ORANGE:
            case Blocks.Type.YELLOW:
            case Blocks.Type.LIME:
            case Blocks.Type.GREEN:
            case Blocks.Type.TEAL:
            case Blocks.Type.CYAN:
            case Blocks.Type.BLUE:
            case Blocks.Type.PURPLE:
                addScore(POINTS_PER_BLOCK_CLEAR);
                break;
            case Blocks.Type.DURABLE1:
            case Blocks.Type.DURABLE2:
            case Blocks.Type.DURABLE3:
                addScore(POINTS_PER_DESTROY_DURABLE);
                break;
            case Blocks.Type.BOMB_AREA:
                addScore(POINTS_PER_AREA_BOMB);
                break;
            case Blocks.Type.BOMB_HORIZONTAL:
                addScore(POINTS_PER_HORIZONTAL_BOMB);
                break;
            case Blocks.Type.BOMB_VERTICAL:
                addScore(POINTS_PER_VERTICAL_BOMB);
                break;
            case Blocks.Type.BOMB_CROSS:
                addScore(POINTS_PER_CROSS_BOMB);
                break;
            case Blocks.Type.BOMB_SPREAD:
                addScore(POINTS_PER_SPREAD_BOMB);
                break;
            case Blocks.Type.BOMB_NUKE:
                addScore(POINTS_PER_NUKE_BOMB);
                break;
        }
    }

    private void onBlockHit(Event anEvent) {
        Blocks.Type type = (Blocks.Type)(int)anEvent.data["type"];
        // Only durable types score on a hit, 50 each; their destruction is scored separately
        // through BLOCK_KILL.
        switch (type) {
            case Blocks.Type.DURABLE1:
            case Blocks.Type.DURABLE2:
            case Blocks.Type.DURABLE3:
                addScore(POINTS_PER_HIT_DURABLE);
                break;
        }
    }

    private void addScore(int points) {
        score += points;

        IDictionary<string, object> data = new Dictionary<string, object>();
        data.Add("score", score);
        // Publishes the new running total, not the increment, under "score".
        messageBus.Publish(new Event(Topic.SCORE_UPDATE, this, data));
    }

    private void requestScrollingText(string text, Color color, Vector3 pos) {
        // The text request runs in parallel with a 0.25 s delay and an empty completion callback.
        messageBus.Publish(new Event(Topic.EFFECTS_REQUEST, this, new Dictionary<string, object> {
            {"request", new EffectRequest(EffectType.SCROLLING_TEXT, true, 0.25f, this, 
                new Dictionary<string, object> {
                    {"text", text},
                    {"color", color},
                    {"position", pos}
                }, () => { } )}
        }));
    }
}
