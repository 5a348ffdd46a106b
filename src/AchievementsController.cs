/*
 * Turns block and line destruction events from the board's message bus into achievement triggers.
 * The constructor subscribes to both topics, and OnEvent routes each event by topic to a handler.
 * Each handler reads one entry from the event's data dictionary and fires at most one achievement
 * topic through the Locator.
 */
using System.Collections.Generic;
using Blocks;

class AchievementsController : MessageBus.Subscriber
{
    private readonly MessageBus messageBus;

    public AchievementsController(MessageBus messageBus)
    {
        this.messageBus = messageBus;

        // Subscribing in the constructor means events start arriving as soon as the object exists,
        // so the bus must already be built.
        this.messageBus.Subscribe(MessageBus.Topic.DESTROY_LINE, this);
        this.messageBus.Subscribe(MessageBus.Topic.BLOCK_KILL, this);
    }

    public void OnEvent(MessageBus.Event anEvent)
    {
        switch (anEvent.topic)
        {
            case MessageBus.Topic.BLOCK_KILL:
                onBlockDestroy(anEvent);
                break;
            case MessageBus.Topic.DESTROY_LINE:
                onLineDestroy(anEvent);
                break;
        }
    }

    private void onBlockDestroy(MessageBus.Event anEvent)
    {
        // The checks run in order and the first match wins, so a type that passes more than one
        // test triggers only the earliest matching achievement.
        if (((Type)anEvent.data["type"]).IsApple() || ((Type)anEvent.data["type"]).IsCarrot())
        {
            Locator.GetAchievement().Trigger(Achievements.AchievementTopic.COLLECT_FRUITS);
        }
        else if(((Type)anEvent.data["type"]).IsBomb())
        {
            Locator.GetAchievement().Trigger(Achievements.AchievementTopic.EGG_HUNT);
        }
        else if(((Type)anEvent.data["type"]).IsDurable())
        {
            Locator.GetAchievement().Trigger(Achievements.AchievementTopic.BREAK_STONES);
        }
        else if(((Type)anEvent.data["type"]).IsBasic())
        {
            Locator.GetAchievement().Trigger(Achievements.AchievementTopic.BASIC_BLOCKS);
        }

    }

    private void onLineDestroy(MessageBus.Event anEvent)
    {
        // Each inner list is one cleared line, so the outer count is the number of lines removed
        // by this event; for example, two lines cleared at once gives 2 and triggers
        // REMOVE_DOUBLE_LINES.
        var strings = (List<List<GridBlock>>)anEvent.data["strings"];
        var count = strings.Count;
        switch (count)
        {
            case 1:
                Locator.GetAchievement().Trigger(Achievements.AchievementTopic.REMOVE_SINGLE_LINES);
                break;
            case 2:
                Locator.GetAchievement().Trigger(Achievements.AchievementTopic.REMOVE_DOUBLE_LINES);
                break;
            case 3:
                Locator.GetAchievement().Trigger(Achievements.AchievementTopic.REMOVE_TRIPLE_LINES);
                break;
            // A count of zero or of four and more triggers no line achievement.
            default:
                break;
        }
    }
}
