/*
 * Maps booster types to localisation keys for a name, a full definition and a short definition,
 * with BOOSTER_NAME_NONE as the fallback.
 */
namespace Boosters {
    public static class BoosterUtils
    {
		/// <summary>
		/// Only PlaceBombsBooster has its own name key; AddMoves and every other type get
		/// BOOSTER_NAME_NONE.
		/// </summary>
		public static Dict GetBoosterName(BoosterType type)
        {
			switch (type)
            {
                case BoosterType.PlaceBombsBooster:
					return Dict.BOOSTER_NAME_PLACE_BOMBS;

                default:
					return Dict.BOOSTER_NAME_NONE;
            }
        }
		
		public static Dict GetBoosterDefinition(BoosterType type)
        {
            switch (type)
            {
				case BoosterType.PlaceBombsBooster:
					return Dict.BOOSTER_DEF_PLACE_BOMBS;
					
				case BoosterType.AddMoves:
					return Dict.BOOSTER_DEF_ADD_MOVES;

                default:
                    return Dict.BOOSTER_NAME_NONE;
            }
        }
		
		/// <summary>
		/// Returns the same keys as GetBoosterDefinition, so the short and full texts match for
		/// both known boosters.
		/// </summary>
		public static Dict GetShortBoosterDefinition(BoosterType type)
        {
            switch (type)
            {
				case BoosterType.PlaceBombsBooster:
					return Dict.BOOSTER_DEF_PLACE_BOMBS;
					
				case BoosterType.AddMoves:
					return Dict.BOOSTER_DEF_ADD_MOVES;

                default:
                    return Dict.BOOSTER_NAME_NONE;
            }
        }
	}
}
