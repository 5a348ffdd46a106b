/*
 * Level characters; None is 0, and Random sits between Penguen and Panda.
 */
using System;

public enum LevelCharacter {
	None,
	Rabbit,
	Penguen,
	Random,
	Panda
}
