/*
 * Grid map tab: it fills a GridLayoutGroup container with one GridCell per map entry, painted from
 * levelData.MapGrid, and adds width and height inputs and grid type toggles. Size and whole-data
 * change events rebuild all cells, while a grid map update repaints them in place. A cell click is
 * turned into a column and row, run through the selected tool against MapGrid, and then announced
 * through editorData. Dimension edits only write to levelData; the cells change when editorData
 * raises an event.
 */
using System;
using System.Collections.Generic;
using UIExtensions;
using UnityEngine;
using UnityEngine.UI;

public class GridEditor : TabViewBase, ITabView
{
	private Dimensions dimensions;
	/// <summary>
	/// Cells in row-major order, top row first and left to right in each row; OnLevelGridMapUpdate
	/// walks them with one running index in the same order.
	/// </summary>
	private List<GameObject> gridCells;		//Holds the sample objects for the grid..
	private GameObject gridContainer;
    private List<GridTypeToggle> gridTypeToggles;

    public GridEditor()
    {
    }

	public override void Init(RectTransform container, EditorData editorData)
	{
		base.Init(container, editorData);

		gridCells = new List<GameObject>();

		this.view = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/GridEditor"), Vector3.zero, Quaternion.identity) as GameObject;
		RectTransform viewTransform = this.view.GetComponent<RectTransform>();
		viewTransform.localPosition = Vector3.zero;

		dimensions = this.view.GetComponentInChildren<Dimensions>();
		dimensions.wInput.onEndEdit.AddListener(this.OnWidthChange);
		dimensions.hInput.onEndEdit.AddListener(this.OnHeightChange);

		//Grid Container that will hold the GridLayout Group..
		gridContainer = new GameObject("GridContainer");
		gridContainer.layer = LayerMask.NameToLayer("UI");

		// Adding a layout group also gives the new object the RectTransform that BuildGridWith
		// reads, because Unity layout groups require one.
		GridLayoutGroup layoutGroup = gridContainer.AddComponent<GridLayoutGroup>();

		// BuildGridWith and OnCellClick step by cellSize plus gutter on both axes, so they must
		// stay in step with these values.
		layoutGroup.cellSize = new Vector2(LevelEditorConstants.GridCellSize, LevelEditorConstants.GridCellSize);
		layoutGroup.spacing = new Vector2(LevelEditorConstants.GridGutter, LevelEditorConstants.GridGutter);

		//Load components and set values included in the editorData.

		this.UpdateDimensionInputs();
		this.BuildGridWith(editorData.levelData.GridWidth, editorData.levelData.GridHeight);

		// Size and whole-data changes both lead to a full rebuild; a grid map update only
		// repaints.
		editorData.onLevelSizeChange += this.OnLevelSizeChange;
		editorData.onLevelGridMapUpdate += this.OnLevelGridMapUpdate;
		editorData.onLevelDataChange += this.OnLevelSizeChange;
       
        gridTypeToggles = new List<GridTypeToggle>();
        this.BuildGridTypeToggles(viewTransform.FindChild("GridTypeToggle").FindChild("GridTypeToggleContainer").GetComponent<RectTransform>());

        this.view.SetActive(false);
	}

    private void BuildGridTypeToggles(RectTransform gridTypeContainer)
    {
        List<GridType> gridTypes = this.editorData.GetGridTypes();

        ToggleGroup toggleGroup = gridTypeContainer.GetComponent<ToggleGroup>();

        foreach (GridType type in gridTypes)
        {
            GameObject toggleObj = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/GenericToggle"), Vector3.zero, Quaternion.identity) as GameObject;
            GridTypeToggle gridTypeToggle = toggleObj.AddComponent<GridTypeToggle>();
            RectTransform rectTransform = toggleObj.GetComponent<RectTransform>();
            rectTransform.SetParent(gridTypeContainer, false);

            // isOn is set before onToggled is subscribed, so the initial selection is not reported
            // back; the label is the lowercased enum name, so EMPTY reads empty.
            gridTypeToggle.isOn = (this.editorData.selectedGridType == type);
            gridTypeToggle.textField.text = Enum.GetName(typeof(GridType), type).ToLower();
            gridTypeToggle.enumType = type;
            gridTypeToggle.onToggled += this.OnGridTypeToggled;
            gridTypeToggle.toggle.group = toggleGroup;

            this.gridTypeToggles.Add(gridTypeToggle);
        }
    }

    /// <summary>
    /// Within a ToggleGroup a switch raises false for the old toggle and true for the new one; the
    /// false calls are ignored.
    /// </summary>
    private void OnGridTypeToggled(GridType typeValue, bool selected)
    {
        if(selected)
        {
            this.editorData.SetSelectedGridType(typeValue);
        }
    }

    private void UpdateDimensionInputs()
	{
		dimensions.wInput.text = editorData.levelData.GridWidth.ToString();
		dimensions.hInput.text = editorData.levelData.GridHeight.ToString();
	}

	/// <summary>
	/// Expects gridCells to already hold width times height cells, as left by the last rebuild.
	/// </summary>
	private void OnLevelGridMapUpdate()
	{
		int i = 0;
		for (int y = 0; y < editorData.levelData.GridHeight; y++)
		{
			for (int x = 0; x < editorData.levelData.GridWidth; x++)
			{
				GameObject cellObj = gridCells[i];

				if (!cellObj)
				{
					continue;
				}

				GridType baseType = editorData.levelData.MapGrid[y, x];

				GridCell cell = cellObj.GetComponent<GridCell>();
				cell.SetTypeValue((int)baseType);

				i++;
			}
		}

		this.UpdateDimensionInputs();
	}

	private void OnLevelSizeChange()
	{
		this.ClearGrid();
		this.BuildGridWith(this.editorData.levelData.GridWidth, this.editorData.levelData.GridHeight);
		this.UpdateDimensionInputs();
	}

	private void OnHeightChange(string value)
	{
		// Empty input counts as 1; other text is parsed with the invariant culture, so a dot is
		// always the decimal separator.
		float height = (value.Length == 0) ? 1 : Single.Parse(value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

		Debug.Log("GridHeight : " + height);

		editorData.levelData.GridHeight = height;
	}

	private void OnWidthChange(string value)
	{
		float width = (value.Length == 0) ? 1 : Single.Parse(value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

		Debug.Log("GridWidth : " + width);

		editorData.levelData.GridWidth = width;
	}

	/// <summary>
	/// Cells are unhooked and detached before Destroy, which only takes effect at the end of the
	/// frame; detaching takes them out of the layout group at once, before BuildGridWith adds
	/// replacements.
	/// </summary>
	private void ClearGrid()
	{
		for (int i = 0; i < gridCells.Count; i++)
		{
			GameObject cell = gridCells[i];
			cell.GetComponent<GridCell>().onGridCellClick = null;
			RectTransform rectTransform = cell.GetComponent<RectTransform>();
			rectTransform.SetParent(null);

			UnityEngine.Object.Destroy(cell);
		}

		gridCells.Clear();
	}

	/// <summary>
	/// Sizes the container at cellSize plus gutter per cell on each axis, e.g. a cell size of 40
	/// with a gutter of 2 and gw of 5 gives 5*40 + 5*2 = 210 wide.
	/// </summary>
	private void BuildGridWith(float gw, float gh)
	{
		RectTransform viewTransform = this.view.GetComponent<RectTransform>();

		float cellSize = LevelEditorConstants.GridCellSize;
		float containerWidth = cellSize * gw + (LevelEditorConstants.GridGutter * gw);	//spacing between cells in px horizontally.
		float containerHeight = cellSize * gh + (LevelEditorConstants.GridGutter * gh);	//spacing between cells in px vertically

		RectTransform gridContainerTransform = gridContainer.GetComponent<RectTransform>();
		// Bottom-left pivot with both anchors at the parent's top-left corner, so the size calls
		// below grow the rect up and to the right.
		gridContainerTransform.pivot = new Vector2(0, 0);
		gridContainerTransform.anchorMin = new Vector2(0, 1);
		gridContainerTransform.anchorMax = new Vector2(0, 1f);
		gridContainerTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, containerHeight);
		gridContainerTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Horizontal, containerWidth);

		gridContainerTransform.SetParent(viewTransform, false);
		// Measured from the view's pivot, this puts the container's left edge on it and its top
		// edge 40 units below it.
		gridContainerTransform.localPosition = new Vector3(0.0f, (-1 * containerHeight) - 40);  //-40 bottom toolbar height

		//Build cells..
		for (int y = 0; y < gh; y++)
		{
			// GridLayoutGroup fills from the upper left along rows by default, so this y-outer,
			// x-inner order matches both the screen layout and the gridCells order.
			for (int x = 0; x < gw; x++)
			{
				GameObject cellObj = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/GridCell"), Vector3.zero, Quaternion.identity) as GameObject;

				if (!cellObj)
				{
					continue;
				}

				GridType baseType = editorData.levelData.MapGrid[y, x];

				GridCell cell = cellObj.GetComponent<GridCell>();
				cell.SetTypeValue((int)baseType);

				RectTransform cellTransform = cellObj.GetComponent<RectTransform>();
				cellTransform.SetParent(gridContainerTransform, false);
				cell.onGridCellClick += this.OnCellClick;

				gridCells.Add(cellObj);
			}
		}
	}

	/// <summary>
	/// The container's top edge is its bottom-left pivot plus its height, and each offset is
	/// floored by the cellSize plus gutter step; with 40 and 2, a click 85 right of the left edge
	/// and 10 below the top gives column 2, row 0.
	/// </summary>
	private void OnCellClick(Vector2 position, GridCell gridCell)
	{
		float cellSize = LevelEditorConstants.GridCellSize;
		float containerHeight = cellSize * editorData.levelData.GridHeight + (LevelEditorConstants.GridGutter * editorData.levelData.GridHeight);
		RectTransform containerTransform = gridContainer.GetComponent<RectTransform>();
		Vector3 containerPosition = containerTransform.position;

		Vector2 topLeftPos = new Vector2(containerPosition.x, containerPosition.y + containerHeight);
		int indexX = Mathf.FloorToInt((position.x - topLeftPos.x) / (cellSize + LevelEditorConstants.GridGutter));
		int indexY = Mathf.FloorToInt((topLeftPos.y - position.y) / (cellSize + LevelEditorConstants.GridGutter));

		this.editorData.selectedTool.Execute(new Vector2(indexX, indexY), this.editorData.levelData.MapGrid, this.editorData.selectedGridType);
		this.editorData.DispatchGridMapUpdate();
	}
}
