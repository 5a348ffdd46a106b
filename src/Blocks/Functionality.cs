using System.Collections.Generic;
using static MessageBus;

namespace Blocks
{
    // Functionality class. Every function of every block extends this so that every block can
    // run their specific function as generic as possible. Provides a basic set of functions,
    // most functionalities will only need to overwrite a few of these functions.
    public abstract class Functionality
    {
        /// <summary>
        /// Called before any other member, so that parent is set before events are published.
        /// </summary>
        public abstract void Init(Block parent);

        /// <summary>
        /// userPlaced tells a placement made by the player apart from other placements.
        /// </summary>
        public abstract void Placed(bool userPlaced);

        public abstract void Hit();

        public abstract void Kill();

        /// <summary>
        /// Publishes on the parent's bus with the block as sender. The payload key "type" carries
        /// the type passed in.
        /// </summary>
        protected void PublishEvent(Block parent, Topic topic, Type type)
        {
            parent.GetMessageBus().Publish(
                new MessageBus.Event(topic, parent, new Dictionary<string, object>
                                        {
                                            { "type", type }
                                        }));
        }
    }
}
