using System;

public static class GEnumUtils {

	/// <summary>
	/// Parses an enum member by name; an unknown name throws.
	/// </summary>
	public static T ParseEnum<T>(string value) {
		return (T)Enum.Parse(typeof(T), value);
	}
}
