/*
 * Spell contract and spell kinds: a spell is initialised with its controller, the board, the
 * current grid and a cell, then executed.
 */
using UnityEngine;

public interface Spell {

	/// <summary>
	/// x and y select the target cell within currentGrid, a jagged array of GridBlock.
	/// </summary>
	void Init(SpellController controller, Board board, GridBlock[][] currentGrid, int x, int y);

	void Execute();
}

/// <summary>
/// NONE is 0 and so the default spell kind.
/// </summary>
public enum SpellType {
	NONE,
	PLACE_AREA_BOMB,
	PLACE_HORIZONTAL_BOMB,
	PLACE_VERTICAL_BOMB,
	PLACE_CROSS_BOMB,
	PLACE_SPREAD_BOMB,
	PLACE_NUKE,
	PLACE_BOMB_2,
	PLACE_BOMB_3,
	PLACE_BOMB_4,
	PLACE_BOMB_5,
	PLACE_BOMB_6,
	CLEAR_AREA,
	CLEAR_HORIZONTAL,
	CLEAR_VERTICAL,
	CLEAR_CROSS,
	SPREAD_BOMBS,
	NUKE,
	HIT_SINGLE,
	EXPLODE


}
