/*
 * Block kinds on the board, with EMPTY as 0 and therefore the default value.
 */
using System;

namespace Blocks{
	public enum Type{
		EMPTY,
		/// <summary>
		/// RANDOM_COLOR shifts every later member up by one compared with SpriteType, so RED is 2
		/// here but 1 there.
		/// </summary>
		RANDOM_COLOR,
		RED,
		ORANGE,
		YELLOW,
		LIME,
		GREEN,
		TEAL,
		CYAN,
		BLUE,
		PURPLE,
		BOMB_AREA,
		BOMB_HORIZONTAL,
		BOMB_VERTICAL,
		BOMB_CROSS,
		BOMB_SPREAD,
		BOMB_NUKE,
		DURABLE1,
		DURABLE2,
		DURABLE3,
		APPLE,
		APPLE_ICE_1,
		APPLE_ICE_2,
		APPLE_ICE_3,
		CARROT,
		CARROT_ICE_1,
		CARROT_ICE_2,
		CARROT_ICE_3,

	}
}
