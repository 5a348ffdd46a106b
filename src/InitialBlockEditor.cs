/*
 * Tab for placing a level's starting blocks: blockGridData holds one block id per map cell,
 * indexed [row, column], with 0 meaning no block, and a BlockGrid shows it. A click runs the
 * selected tool on that array, repaints and hands the array to levelData. Any size, grid map or
 * data change reloads the array from levelData, rebuilds the BlockGrid and repaints, greying cells
 * over EMPTY map entries and drawing blocks from a base sprite or, failing that, a prefab's
 * sprites. RemoveListeners must run before Clear, which nulls the references it uses.
 */
using System.Collections.Generic;
using UIExtensions;
using UnityEngine;
using UnityEngine.UI;

public class InitialBlockEditor : TabViewBase, ITabView
{
	private BlockGrid blockGrid;
	private int[,] blockGridData;

    public InitialBlockEditor()
    {
    }

	public override void Init(RectTransform container, EditorData editorData)
	{
		base.Init(container, editorData);

		this.view = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/InitialBlockEditor"), Vector3.zero, Quaternion.identity) as GameObject;
		RectTransform viewTransform = this.view.GetComponent<RectTransform>();
		viewTransform.localPosition = Vector3.zero;

		// Starts all zero and Init does not repaint, so levelData's blocks appear only once a
		// change event runs OnLevelChange.
		blockGridData = new int[(int)editorData.levelData.GridHeight, (int)editorData.levelData.GridWidth];
		blockGrid = this.view.GetComponentInChildren<BlockGrid>();
		blockGrid.BuildGridWith((int)editorData.levelData.GridWidth, (int)editorData.levelData.GridHeight);
		blockGrid.onGridClick += this.OnGridClicked;

		editorData.onLevelSizeChange += this.OnLevelChange;
		editorData.onLevelGridMapUpdate += this.OnLevelChange;
		editorData.onLevelDataChange += this.OnLevelChange;

		this.view.SetActive(false);
	}

	public float GetBlockGridWidth()
	{
		return blockGrid.GetComponent<RectTransform>().GetWidth();
	}

	public float GetBlockGridHeight()
	{
		return blockGrid.GetComponent<RectTransform>().GetHeight();
	}

	/// <summary>
	/// After this the instance cannot be used again, since editorData and blockGrid are null.
	/// </summary>
	public void Clear()
	{
		blockGrid.ClearGrid();
		blockGrid = null;
		blockGridData = null;
		editorData = null;

		UnityEngine.Object.Destroy(view);
	}

	public void RemoveListeners()
	{
		editorData.onLevelSizeChange -= this.OnLevelChange;
		editorData.onLevelGridMapUpdate -= this.OnLevelChange;
		editorData.onLevelDataChange -= this.OnLevelChange;
		blockGrid.onGridClick -= this.OnGridClicked;
	}


	/// <summary>
	/// The BlockGrid is rebuilt, not just repainted, because the size may have changed and
	/// UpdataGrid indexes its cells by position.
	/// </summary>
	public void OnLevelChange()
	{
		int w = (int)editorData.levelData.GridWidth;
		int h = (int)editorData.levelData.GridHeight;

		blockGridData = editorData.levelData.GetInitialBlockArray();

		blockGrid.ClearGrid();
		blockGrid.BuildGridWith(w, h);

		this.UpdataGrid();
	}

	private void OnGridClicked(int gridx, int gridy, GridCell cell)
	{
		// Runs only with a block selected or the rubber tool active; the rubber with nothing
		// selected writes id 0, which shows as no block.
		if (editorData.selectedBlock != null || editorData.GetSelectedToolType() == EditorToolType.RUBBER)
		{
				int blockID = (editorData.selectedBlock == null) ? 0 : editorData.selectedBlock.blockId;
				editorData.selectedTool.Execute(new Vector2(gridx, gridy), this.blockGridData, blockID);
				this.UpdataGrid();
		}
		// The array is handed back to levelData after every click, even when no tool ran.
		editorData.levelData.UpdateInitalBlock(this.blockGridData);
	}

	/// <summary>
	/// Walks blockGrid.cells with one running index in row-major order, assuming BlockGrid built
	/// width times height cells in that order; ClearCell keeps Text children, so childCount above 1
	/// is taken to mean leftover block images.
	/// </summary>
	public void UpdataGrid()
	{
		int i = 0;

		for (int y = 0; y < (int)editorData.levelData.GridHeight; y++)
		{
			for (int x = 0; x < (int)editorData.levelData.GridWidth; x++)
			{
				GridCell cell = this.blockGrid.cells[i];

				// Cells over EMPTY map entries are not interactable and, when they hold no block,
				// are tinted gray.
				bool activeCell = editorData.levelData.MapGrid [y, x] != GridType.EMPTY;
				cell.SetInteractable(activeCell);

				Image image = cell.GetComponent<Image>();

				if (this.blockGridData[y, x] == 0)
				{
					cell.textField.text = string.Empty;
					image.color = (activeCell==false)?Color.gray:Color.white;
					image.sprite = cell.emptySprite;
					cell.textField.color = Color.white;

					if (cell.GetComponent<RectTransform>().childCount > 1)
					{
						ClearCell(cell);
					}
				}
				else
				{
					// An id with no block info leaves the cell's sprite and text as they were.
					Blocks.Data blockInfo = editorData.GetBlockInfoForID(this.blockGridData[y, x]);

					if (blockInfo != null)
					{
						cell.textField.text = blockInfo.type.ToString();
						cell.textField.color = Color.black;

						// RANDOM_COLOR shows only its type name over the empty sprite.
						if (blockInfo.type != Blocks.Type.RANDOM_COLOR)
						{
							Sprite sprite = BlockRendererConfigurator.GetBaseSprite(blockInfo.type);

							//Check if sprite is null, can happen if there is no sprite but a prefab.
							if (sprite == null)
							{
								string[] spritePrefabPaths = BlockRendererConfigurator.GetPrefabs(blockInfo.type);

								if (spritePrefabPaths == null || spritePrefabPaths.Length <= 0) 
								{
									// Skips only this cell, so the cells after it are still
									// repainted.
									i++;
									continue;
								}

								if (cell.GetComponent<RectTransform>().childCount > 1)
								{
									ClearCell(cell);
								}

								// Instantiated only to read its sprites; it is destroyed again
								// after the copy.
								GameObject blockUnitPrefab = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(spritePrefabPaths[0]), Vector3.zero, Quaternion.identity);
								Transform blockPlaceHolder = blockUnitPrefab.GetComponent<Transform>().Find("block");

								if (blockPlaceHolder != null)
								{
									if (blockPlaceHolder.GetComponent<SpriteRenderer>() != null)
									{
										// A SpriteRenderer on the block child itself wins;
										// otherwise each child renderer gets its own Image.
										cell.GetComponent<Image>().sprite = blockPlaceHolder.GetComponent<SpriteRenderer>().sprite;

									}else
									{
										//Since this was a Prefab, we have to iterate through all its childs, create sprites for all of them and put them in.
										for(int iterator = 0; iterator < blockPlaceHolder.childCount; iterator++)
										{
											SpriteRenderer spriteRenderer = blockPlaceHolder.GetChild(iterator).GetComponent<SpriteRenderer>();

											if(spriteRenderer == null)
											{
												continue;
											}

											GameObject sampleBlockImage;
											RectTransform sampleBlockImageRT;
											Image sampleBlockImageImage;

											sampleBlockImage = new GameObject(blockInfo.type + "_sample_image_" + iterator);

											sampleBlockImageRT = sampleBlockImage.AddComponent<RectTransform>();
											sampleBlockImageRT.SetParent(cell.GetComponent<RectTransform>());

											// Zero-to-one anchors with zero offsets stretch the
											// image over the whole cell.
											sampleBlockImageRT.anchorMax = Vector2.one;
											sampleBlockImageRT.anchorMin = Vector2.zero;
											sampleBlockImageRT.offsetMax = Vector2.zero;
											sampleBlockImageRT.offsetMin = Vector2.zero;


											sampleBlockImageImage =  sampleBlockImage.AddComponent<Image>();
											sampleBlockImageImage.sprite = spriteRenderer.sprite;
											// Moved first so later siblings such as the text label
											// draw on top of it.
											sampleBlockImageRT.SetAsFirstSibling ();
										}
									}
								}

								UnityEngine.Object.Destroy(blockUnitPrefab);
							}
							else
							{
								cell.GetComponent<Image>().sprite = sprite;

								if (cell.GetComponent<RectTransform>().childCount > 1)
								{
									ClearCell(cell);
								}
							}

						}
						else
						{
							cell.GetComponent<Image>().sprite = cell.emptySprite;

							//If there are children on this cell GameObject that are not the textField.. delete it.
							if (cell.GetComponent<RectTransform>().childCount > 1)
							{
								ClearCell(cell);
							}
						}
					}
				}

				i++;
			}
		}
	}

	/// <summary>
	/// Removes every child without a Text component; children are collected first because detaching
	/// them in the loop would shift the child indices, and each is detached because Destroy is
	/// deferred to the end of the frame.
	/// </summary>
	private void ClearCell(GridCell cell)
	{
		RectTransform cellRectTransform = cell.GetComponent<RectTransform>();
		List<Transform> toBeDestroyed = new List<Transform>();

		for (int j = 0; j < cellRectTransform.childCount; j++)
		{
			if (cellRectTransform.GetChild(j).GetComponent<Text>() == null)
			{
				toBeDestroyed.Add(cellRectTransform.GetChild(j));
			}
		}

		for (int k = 0; k < toBeDestroyed.Count; k++)
		{
			toBeDestroyed[k].SetParent(null);
			UnityEngine.Object.Destroy(toBeDestroyed[k].gameObject);
		}
	}


}
