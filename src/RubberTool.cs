/*
 * Erase tool with the pencil's overloads: it resets the in-bounds cell at row y, column x to
 * false, 0 or GridType.EMPTY, ignoring any value passed in.
 */
using UnityEngine;

public class RubberTool: EditorToolBase, IEditorTool {



	public void Execute (Vector2 gridPosition, bool[,] grid) {

		if (CheckBounds (grid, gridPosition)) {
			grid [(int)gridPosition.y, (int)gridPosition.x] = false;
		}

	}

	public void Execute (Vector2 gridPosition, int[,] grid, int value) {
		if (CheckBounds (grid, gridPosition)) {
			grid [(int)gridPosition.y, (int)gridPosition.x] = 0;
		}
	}

	public void Execute (Vector2 gridPosition, GridType[,] grid, GridType value) {
		if (CheckBounds (grid, gridPosition)) {
			grid [(int)gridPosition.y, (int)gridPosition.x] = GridType.EMPTY;
		}
	}

}
