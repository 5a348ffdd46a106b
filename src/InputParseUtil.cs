/*
 * Parses text-field input with the invariant culture, returning the default for an empty string or
 * a lone minus sign typed while starting a negative number; other invalid text makes Parse throw.
 */
using System;
using System.Globalization;
using UnityEngine;

public class InputParseUtil {


	public static int ParseInt (string value, int defaultValue) {

		if (value == "-")
			return defaultValue;

		return value.Length == 0 ? defaultValue : Int32.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
	}

	public static float ParseFloat (string value, float defaultValue) {
		
		if (value == "-")
			return defaultValue;

		return value.Length == 0 ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
	}
}
