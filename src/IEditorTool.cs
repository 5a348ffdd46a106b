/*
 * Editor tool applied at a grid position to a bool, int or GridType grid.
 */
using UnityEngine;

public interface IEditorTool {

	void Execute(Vector2 gridPosition, bool[,] grid);

	void Execute(Vector2 gridPosition, int[,] grid, int value);

	void Execute(Vector2 gridPosition , GridType[,] grid, GridType value);
}
