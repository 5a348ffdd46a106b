/*
 * Builds a new hit behaviour for a block type from its entry in Configuration.FunctionalityConfig.
 * The configured FType chooses the class, which receives the next type or the spell it needs.
 */
using System;
using Blocks.Config;
using Blocks.Functionalities;

namespace Blocks.Util {
	internal static class FunctionalityFactory {
		public static Functionality GetBlockFunctionality (Type type) {
			// Neither an unconfigured type nor an unrecognised FType gets a default; both throw.
			if (Configuration.FunctionalityConfig.ContainsKey (type)) {
				FunctionalityConfig config = Configuration.FunctionalityConfig[type];
				switch (config.FType) {
				case FunctionalityType.DestroyOnHit:
					return new DestroyOnHit ();
					
				case FunctionalityType.TypeChangeOnHit:
					return new TypeChangeOnHit (config.NextType);
					
				case FunctionalityType.SpellOnHit:
					return new SpellOnHit (config.Spell);
				default:
					throw new Exception ("Functionality is not recognized: " + config.FType);
				}
			}
			else {
				throw new Exception ("Block Type Not Configured: " + type);
			}
		}
	}
}
