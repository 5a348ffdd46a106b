/*
 * Second-wind options; None is 0 and the default, RandomBombs is 1.
 */
using UnityEngine;

public enum SecondWindType {
	None,
	RandomBombs
}
