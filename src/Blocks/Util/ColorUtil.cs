/*
 * Picks a random concrete block colour and maps each colour Type to the RGBA tint drawn for it,
 * with opaque white for every other type.
 */
using System;
using UnityEngine;

namespace Blocks.Util
{
	public static class ColorUtil
	{

		public static Type GetRandomBasicColor () {
			// The int overload of Range excludes its maximum, so values run from 0 to 8 and each
			// of the nine colours has equal odds; the default branch cannot be reached from this
			// call.
			int random = UnityEngine.Random.Range(0, 9);
			
			switch (random) {
			case 0:
				return Type.PURPLE;
			case 1:
				return Type.BLUE;
			case 2:
				return Type.CYAN;
			case 3:
				return Type.TEAL;
			case 4:
				return Type.GREEN;
			case 5:
				return Type.LIME;
			case 6:
				return Type.YELLOW;
			case 7:
				return Type.ORANGE;
			case 8:
				return Type.RED;	
			default:
				return Type.RED;
			}
		}

		/// <summary>
		/// The 0–255 byte values become 0–1 Color components; non-colour types such as bombs or
		/// RANDOM_COLOR fall through to white.
		/// </summary>
		public static Color GetBaseColor (Type blockColorType) {
			switch (blockColorType) {
			case Type.YELLOW:
				return new Color32 (241, 244, 37, (255));
			case Type.LIME:
				return new Color32 (254, 206, 0, 255);
			case Type.GREEN:
				return new Color32 (164, 244, 37, 255);
			case Type.TEAL:
				return new Color32 (99, 217, 119, 255);
			case Type.ORANGE:
				return new Color32 (255, 149, 36, 255);
			case Type.RED:
				return new Color32 (239, 34, 102, 255);
			case Type.BLUE:
				return new Color32 (58, 202, 255, 255);
			case Type.CYAN:
				return new Color32 (61, 161, 255, 255);
			case Type.PURPLE:
				return new Color32 (216, 97, 255, 255);
			default:
				return new Color32 (255,255,255,255);
			}
		}
	}
}
