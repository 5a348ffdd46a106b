using static MessageBus;

namespace Blocks.Functionalities
{
    // SpellOnHit will cast a configured spell once hit. The spell will be distinguished by a
    // type parameter in the constructor.
    internal class SpellOnHit : Functionality
    {
        private Block parent;
        private readonly SpellType spell;

        public SpellOnHit(SpellType spell)
        {
            this.spell = spell;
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
        /// The kill happens right away, but the spell is queued after the block's delay. This lets
        /// the destroy effect start before the spell clears nearby cells.
        /// </summary>
        public override void Hit()
        {
            // Publish hit event.
            PublishEvent(parent, Topic.BLOCK_HIT, parent.GetFuncType());

            // Cast Spell
            parent.Kill();
            LeanTween.delayedCall(parent.GetDelay(), () =>
                        {
                            // The position is read when the delay ends, not at hit time.
                            parent.GetBoard().PlaceSpell(spell, parent.GetX(), parent.GetY(), true);
                        });
        }

        public override void Kill()
        {
            PublishEvent(parent, Topic.BLOCK_KILL, parent.GetFuncType());
        }
    }
}
