/*
 * Synchronous publish-subscribe hub: subscribers register per topic, and Publish calls each of
 * them in subscription order before returning.
 */
using System.Collections.Generic;

public class MessageBus
{
    public class Event
    {
        public Topic topic;
        public object origin;
        public IDictionary<string, object> data;
        public Event(Topic topic, object origin, IDictionary<string, object> data)
        {
            this.topic = topic;
            this.origin = origin;
            this.data = data;
        }
    }
    public interface Subscriber
    {
        void OnEvent(Event anEvent);
    }

    public enum Topic
    {
        BLOCK_PLACE,
        BLOCK_KILL,
        BLOCK_HIT,
        SCORE_UPDATE,
        STAR_UPDATE,
        DESTROY_LINE,
        EXTRA_MOVE_SPENT,
        EXTRA_MOVE_BOMB,
        EFFECTS_REQUEST,
        EFFECTS_INPROGRESS,
        EFFECTS_COMPLETE,
    }

    private readonly Dictionary<Topic, List<Subscriber>> subscribers;

    /// <summary>
    /// Every topic gets its list up front, so Subscribe, Unsubscribe and Publish never meet a
    /// missing key.
    /// </summary>
    public MessageBus()
    {
        subscribers = new Dictionary<Topic, List<Subscriber>>();
        foreach (Topic eachTopic in System.Enum.GetValues(typeof(Topic)))
        {
            subscribers.Add(eachTopic, new List<Subscriber>());
        }
    }

    /// <summary>
    /// Subscribing the same object twice gives it two calls per event; Unsubscribe removes one
    /// registration.
    /// </summary>
    public void Subscribe(Topic topic, Subscriber subscriber)
    {
        subscribers[topic].Add(subscriber);
    }

    public void Unsubscribe(Topic topic, Subscriber subscriber)
    {
        subscribers[topic].Remove(subscriber);
    }

    public void Publish(Event anEvent)
    {
        // A subscriber must not subscribe or unsubscribe on the same topic from inside OnEvent,
        // since changing the list during this foreach throws.
        foreach (Subscriber subscriber in subscribers[anEvent.topic])
        {
            subscriber.OnEvent(anEvent);
        }
    }
}
