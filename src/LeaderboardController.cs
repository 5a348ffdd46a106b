/*
 * Adds leaderboard score for cleared lines. It subscribes to DESTROY_LINE on construction, and
 * each such event adds the number of completed strings, so a row and a column cleared together
 * score 2. UpdateLeaderboard passes through to the located leaderboard.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

class LeaderboardController : MessageBus.Subscriber
{
    private MessageBus messageBus;

    public LeaderboardController(MessageBus messageBus)
    {
        this.messageBus = messageBus;
        this.messageBus.Subscribe(MessageBus.Topic.DESTROY_LINE, this);
    }

    public void OnEvent(MessageBus.Event anEvent)
    {
        if (anEvent.topic == MessageBus.Topic.DESTROY_LINE)
            onLineDestroy(anEvent);
    }
    private void onLineDestroy(MessageBus.Event anEvent)
    {
        List<List<GridBlock>> blocksToHit = (List<List<GridBlock>>)anEvent.data["strings"];
        Locator.GetLeaderboard().AddScore(blocksToHit.Count);
    }

    public void UpdateLeaderboard()
    {
        Locator.GetLeaderboard().UpdateLeaderboard();
    }
}
