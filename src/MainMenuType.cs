/*
 * Serializable editor main-menu sections, from INFO (0) to SCREENSHOT (6).
 */
using System;

[Serializable]
public enum MainMenuType {
	INFO,
	GRID,
	PIECE_SEQ,
	LEVEL_INIT,
	PIECE,
	LEVEL_PIECE_SELECT,
	SCREENSHOT
}
