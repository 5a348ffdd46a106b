/*
 * Implements the simplest block reaction: a hit publishes BLOCK_HIT and then kills the parent
 * block, a placement publishes BLOCK_PLACE only when the user placed it, and Kill publishes
 * BLOCK_KILL. Every event goes through the parent's message bus, so Init must run first.
 */
using static MessageBus;

namespace Blocks.Functionalities
{
    // Most basic functionality. The block will destroy on contact.
    internal class DestroyOnHit : Functionality
    {
        private Block parent;

        public override void Init(Block parent)
        {
            this.parent = parent;
        }

        public override void Placed(bool userPlaced)
        {
            if (userPlaced)
            {
                // Publish placed event
                PublishEvent(parent, Topic.BLOCK_PLACE, parent.GetFuncType());
            }
        }

        public override void Hit()
        {
            // Publish hit event.
            PublishEvent(parent, Topic.BLOCK_HIT, parent.GetFuncType());
            parent.Kill();
        }

        public override void Kill()
        {
            PublishEvent(parent, Topic.BLOCK_KILL, parent.GetFuncType());
        }
    }
}
