using static MessageBus;

namespace Blocks.Functionalities
{
    // TypeChangeOnHit changes the block into a new type (nextType) when hit. The block then has
    // the same functionality as that block, though not necessarily the same look or visual.
    internal class TypeChangeOnHit : Functionality
    {
        private Block parent;

        private readonly Type nextType;

        public TypeChangeOnHit(Type nextType)
        {
            this.nextType = nextType;
        }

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

        /// <summary>
        /// The block is not killed. It only takes on nextType and that type's behaviour.
        /// </summary>
        public override void Hit()
        {
            // Publish hit event.
            PublishEvent(parent, Topic.BLOCK_HIT, parent.GetFuncType());

            // Change its type.
            parent.SetType(nextType);
        }

        public override void Kill()
        {
            PublishEvent(parent, Topic.BLOCK_KILL, parent.GetFuncType());
        }
    }
}
