/*
 * Three on-hit block behaviours: destroy, change type, or cast a spell.
 */
namespace Blocks.Functionalities{
	public enum FunctionalityType {
		DestroyOnHit,
		TypeChangeOnHit,
		SpellOnHit
	}
}
