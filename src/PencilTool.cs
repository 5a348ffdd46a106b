/*
 * Paint tool: each Execute overload writes true, or the given value, into the cell at row y,
 * column x and ignores positions outside the grid.
 */
using UnityEngine;

public class PencilTool: EditorToolBase, IEditorTool {


	public void Execute (Vector2 gridPosition, bool[,] grid) {

		if (CheckBounds (grid, gridPosition)) {
			// Coordinates are truncated to int, so (2.7, 1.2) writes grid[1, 2].
			grid [(int)gridPosition.y, (int)gridPosition.x] = true;
		}

	}

	public void Execute (Vector2 gridPosition, int[,] grid, int value) {
		if (CheckBounds (grid, gridPosition)) {
			grid [(int)gridPosition.y, (int)gridPosition.x] = value;
		}
	}

	public void Execute (Vector2 gridPosition, GridType[,] grid, GridType value) {
		if (CheckBounds (grid, gridPosition)) {
			grid [(int)gridPosition.y, (int)gridPosition.x] = value;
		}
	}

}
