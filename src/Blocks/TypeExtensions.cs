/*
 * Extension predicates that sort Type values into families (durable, basic colour, apple, carrot,
 * iced and bomb) by comparing against fixed lists of members. A value can pass more than one test;
 * APPLE_ICE_2, for example, is both an apple and iced.
 */
using System;

namespace Blocks {
	public static class TypeExtensions {
		
		/// <summary>
		/// Only the three DURABLE stages count.
		/// </summary>
		public static bool IsDurable (this Type aType) {
			return aType == Type.DURABLE1 || aType == Type.DURABLE2 || aType == Type.DURABLE3;
		}

		/// <summary>
		/// RANDOM_COLOR counts as basic, together with the nine concrete colours.
		/// </summary>
		public static bool IsBasic (this Type aType) {
			return aType == Type.RANDOM_COLOR ||
				aType == Type.RED ||
				aType == Type.ORANGE ||
				aType == Type.YELLOW ||
				aType == Type.LIME ||
				aType == Type.GREEN ||
				aType == Type.TEAL ||
				aType == Type.CYAN ||
				aType == Type.BLUE ||
				aType == Type.PURPLE;
		}

		public static bool IsApple (this Type aType) {
			return aType == Type.APPLE ||
				aType == Type.APPLE_ICE_1 ||
				aType == Type.APPLE_ICE_2 ||
				aType == Type.APPLE_ICE_3;
		}

		public static bool IsCarrot (this Type aType) {
			return aType == Type.CARROT ||
				aType == Type.CARROT_ICE_1 ||
				aType == Type.CARROT_ICE_2 ||
				aType == Type.CARROT_ICE_3;
		}

		/// <summary>
		/// Only the three ICE stages of apples and carrots count; plain APPLE and CARROT pass
		/// IsApple or IsCarrot but not this test.
		/// </summary>
		public static bool IsIced (this Type aType) {
			return aType == Type.APPLE_ICE_1 ||
				aType == Type.APPLE_ICE_2 ||
				aType == Type.APPLE_ICE_3 ||
				aType == Type.CARROT_ICE_1 ||
				aType == Type.CARROT_ICE_2 ||
				aType == Type.CARROT_ICE_3;
		}

		public static bool IsBomb (this Type aType) {
			return aType == Type.BOMB_AREA ||
				aType == Type.BOMB_HORIZONTAL ||
				aType == Type.BOMB_VERTICAL ||
				aType == Type.BOMB_CROSS ||
				aType == Type.BOMB_SPREAD ||
				aType == Type.BOMB_NUKE;
		}
	}
}
