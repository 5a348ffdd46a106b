/*
 * Builds a UI grid of cellX by cellY cells, each cloned from the LevelEditor/GridCell prefab in
 * Resources, and sizes the parent from the GridLayoutGroup's cell size and spacing. Every cell's
 * click event is routed to OnCellClick, which turns the click position into column and row numbers
 * and passes them on through onGridClick. ClearGrid unhooks, detaches and destroys every cell, so
 * the grid can be built again.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class BlockGrid : MonoBehaviour
{
    public int cellX;
    public int cellY;
    public List<GridCell> cells;

    public delegate void OnGridClickDelegate(int gridX, int gridY, GridCell cell);
    public OnGridClickDelegate onGridClick;

    public void BuildGridWith(int cellX, int cellY)
    {
        this.cellX = cellX;
        this.cellY = cellY;
        cells = new List<GridCell>();
        RectTransform gridParent = GetComponent<RectTransform>();
        GridLayoutGroup glg = GetComponent<GridLayoutGroup>();

        int totalCell = cellX * cellY;
        for (int count = 0; count < totalCell; count++)
        {
            GameObject go = Instantiate(Resources.Load("LevelEditor/GridCell"), Vector3.zero, Quaternion.identity) as GameObject;
            GridCell gridCell = go.GetComponent<GridCell>();
            gridCell.onGridCellClick += OnCellClick;
            go.GetComponent<RectTransform>().SetParent(gridParent, false);
            cells.Add(gridCell);
        }
        // Each axis counts one cell plus one spacing per cell, so the last spacing is included:
        // cell width 40, spacing 2 and cellX 10 give a width of 420.
        gridParent.sizeDelta = new Vector2((glg.cellSize.x + glg.spacing.x) * cellX, (glg.cellSize.y + glg.spacing.y) * cellY);
    }
    
    public void ClearGrid()
    {
        foreach (GridCell cell in cells)
        {
            // Clearing the delegate stops a cell from calling back while its deferred Destroy is
            // still pending.
            cell.onGridCellClick = null;
            // Destroy only takes effect later in the frame, so the cell is detached first and no
            // longer counts as a child of the grid.
            cell.GetComponent<RectTransform>().SetParent(null);
            GameObject.Destroy(cell.gameObject);
        }
        cells.Clear();
    }

    private void OnCellClick(Vector2 ps, GridCell cell)
    {
        RectTransform gridParent = GetComponent<RectTransform>();
        GridLayoutGroup glg = GetComponent<GridLayoutGroup>();
        // Column is the click's horizontal offset from the parent position divided by the cell
        // pitch: parent x 100, click x 185 and pitch 42 give floor(85 / 42) = 2.
        int gridX = Mathf.FloorToInt((ps.x - gridParent.position.x) / (glg.cellSize.x + glg.spacing.x));
        // Row counts downward, because the click y is subtracted from the parent y.
        int gridY = Mathf.FloorToInt((gridParent.position.y - ps.y) / (glg.cellSize.y + glg.spacing.y));

        if (onGridClick != null)
        {
            onGridClick(gridX, gridY, cell);
        }
    }
}
