/*
 * Sprite keys for blocks that mirror Blocks.Type, except that NONE replaces both EMPTY and
 * RANDOM_COLOR.
 */
using UnityEngine;

namespace Blocks.SpriteDict {	
	/// <summary>
	/// The numeric values differ from Blocks.Type, so casting between the two shifts entries:
	/// SpriteType.RED is 1 while Type.RED is 2.
	/// </summary>
	public enum SpriteType {
		NONE,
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
		/// <summary>
		/// These three shadow entries have no counterpart in Blocks.Type.
		/// </summary>
		SHADOW_BASIC,
		SHADOW_ROUNDED,
		SHADOW_NUKE,

	}
}
