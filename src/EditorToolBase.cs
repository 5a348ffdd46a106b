/*
 * Base for grid editing tools, checking that a position (x column, y row) lies inside a 2D array.
 */
using UnityEngine;


public class EditorToolBase {

	protected bool CheckBounds<T>(T[,] grid, Vector2 gridPosition) {
		return gridPosition.y < grid.GetLength (0) && gridPosition.x < grid.GetLength (1) && gridPosition.x >= 0 && gridPosition.y >= 0;

	}
}
