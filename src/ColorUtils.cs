/*
 * Converts between packed integers and Unity colors, for example 0xFF8040 unpacks to r=255, g=128,
 * b=64; UIntToColor ignores the top byte and sets full alpha.
 */
using System;
using UnityEngine;

public class ColorUtils {

	public static Color32 UIntToColor (uint color)
	{
		byte r = (byte) ((color >> 16) & 0xff);
		byte g = (byte) ((color >> 8) & 0xff);
		byte b = (byte) (color & 0xff);

		Color32 col = new Color32(r, g, b, 255);

		return col;
	}

	public static UInt32 ColorToUInt(Color color) {
		Color32 color32 = color;

		return (UInt32)(((UInt32)color32.a << 24) |
			((UInt32)color32.r << 16) |
			((UInt32)color32.g << 8) |
			((UInt32)color32.b << 0));
	}
}
