using System;
using UnityEngine;

/// <summary>
/// Small shared helpers: the clock, spell bands and board cell positions.
/// </summary>
public static class Util {

	private static readonly long startTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

	/// <summary>
	/// Seconds since the Unix epoch: the clock at start-up plus the real time the engine has run
	/// since, so timers follow the frames the engine runs.
	/// </summary>
	public static long GetTime() {
		return startTime + (long)Time.realtimeSinceStartup;
	}

	/// <summary>
	/// First index of a band range wide centred on value: range 3 around 5 gives 4 to 6, range 1
	/// gives 5 alone. The bounds may fall off the grid; callers filter them.
	/// </summary>
	public static int GetMinForRange(int range, int value) {
		return value - (range - 1) / 2;
	}

	public static int GetMaxForRange(int range, int value) {
		return GetMinForRange(range, value) + range - 1;
	}

	/// <summary>
	/// Centre of cell (x, y) in a grid whose top-left corner is (left, top): x grows to the right,
	/// y (the row) grows downwards.
	/// </summary>
	public static Vector3 GetPositionForGridIndex(int x, int y, float left, float top, float cubeSize, float spacing) {
		return new Vector3(left + x * (cubeSize + spacing) + cubeSize / 2, top - y * (cubeSize + spacing) - cubeSize / 2, 0);
	}
}
