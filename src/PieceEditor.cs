/*
 * Edits one piece as a 5x5 grid of block ids, where 0 means an empty cell. Init must run first: it
 * loads the view, wires the save, load and new buttons, builds the grid and hides it. A grid click
 * runs the selected tool on blockGridData, and UpdataGrid then redraws every cell from the array.
 * Save hands the array to editorData.pieceData. Load refills it from the piece selected in the
 * PieceList, and New resets it to all zeros.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;
using System;
using System.Collections.Generic;

public class PieceEditor : TabViewBase, ITabView
{
    private BlockGrid blockGrid;
	/// <summary>
	/// Indexed [x, y]. Each value is a block id, and 0 means empty.
	/// </summary>
	private int[,] blockGridData;
    private RectTransform listContent;
    private PieceList pieceList;



    public override void Init(RectTransform container, EditorData editorData)
	{
		base.Init (container, editorData);
		view = UnityEngine.Object.Instantiate (Resources.Load ("LevelEditor/PieceEditor"), Vector3.zero, Quaternion.identity) as GameObject;
		var rt=view.GetComponent<RectTransform> ();
		rt.localPosition = Vector3.zero;

		var pieceEditorView=view.GetComponent<PieceEditorViews> ();
		pieceEditorView.saveButton.onClick.AddListener (OnSaveClick);
        pieceEditorView.loadButton.onClick.AddListener(OnLoadClick);
        pieceEditorView.newButton.onClick.AddListener(OnNewClick);
        listContent = pieceEditorView.listContentTrans;
        pieceList = new PieceList(listContent,editorData);

        // The size 5 must match BuildGridWith(5, 5) and the loops in UpdataGrid and OnLoadClick.
        blockGridData = new int[5, 5];
		blockGrid = view.GetComponentInChildren<BlockGrid> ();
		blockGrid.BuildGridWith (5, 5);
        blockGrid.onGridClick += OnGridClicked;
		UpdataGrid ();
		view.SetActive (false);
	}
	

    private void OnGridClicked(int gridx, int gridy, GridCell cell)
    {
        // The tool runs only when a block is selected or the rubber tool is active. The rubber
        // with no block passes 0 as the id.
        if (editorData.selectedBlock != null || editorData.GetSelectedToolType() == EditorToolType.RUBBER)
        {
            editorData.selectedTool.Execute(new Vector2(gridx, gridy), blockGridData, (editorData.selectedBlock == null ? 0 : editorData.selectedBlock.blockId));

            UpdataGrid();
        }
    }

	/// <summary>
	/// Rebuilds every cell's text, colour, sprite and extra images from blockGridData. Cells are
	/// read in a single sequence with x as the outer loop, so blockGridData[x, y] maps to cells[x *
	/// 5 + y]. For example, [1, 2] maps to cells[7].
	/// </summary>
	private void UpdataGrid()
	{
		int arrayCount = 0;
		for (int x = 0; x < 5; x++) 
		{
			for (int y = 0; y < 5; y++) 
			{
				var cell = blockGrid.cells [arrayCount];
				if (blockGridData[x,y] == 0)
				{
					cell.textField.text = string.Empty;
					cell.GetComponent<Image>().color = Color.grey;
                    cell.GetComponent<Image>().sprite =cell.emptySprite;
                    
                    // More than one child means images added for an earlier multi-part block are
                    // still there. ClearCell removes them.
                    if (cell.GetComponent<RectTransform>().childCount > 1)
                        ClearCell(cell);
				}
				else
				{
					cell.GetComponent<Image>().color = Color.white;
					Blocks.Data block = editorData.GetBlockInfoForID (blockGridData[x, y]);
					// For an id with no block info, only the colour changes. The text and sprite
					// keep whatever they showed before.
					if (block != null)
					{   
                        
						cell.textField.text = block.type.ToString();                      
                        if (block.type != Blocks.Type.RANDOM_COLOR)
                        {
                            // A block's base sprite is preferred. Only when it has none is a
                            // preview built from its first prefab.
                            Sprite sp = BlockRendererConfigurator.GetBaseSprite(block.type);
                            if (sp == null)
                            {
                                string[] prefabName = BlockRendererConfigurator.GetPrefabs(block.type);

                                // Only this cell is skipped; the later cells of this pass are
                                // still refreshed.
                                if (prefabName == null || prefabName.Length <= 0) { arrayCount++; continue; }
                                
                                if (cell.GetComponent<RectTransform>().childCount > 1)
                                    ClearCell(cell);

                                // The prefab is created only to read its sprites and is destroyed
                                // again below.
                                var go = UnityEngine.Object.Instantiate(Resources.Load(prefabName[0]), Vector3.zero, Quaternion.identity) as GameObject;

                                Transform block_go = go.GetComponent<Transform>().Find("block");
                                if(block_go != null)
                                {
                                    // A single sprite on the "block" child becomes the cell
                                    // sprite. Otherwise each child's sprite is copied into its own
                                    // Image stretched over the cell. If there is no "block" child,
                                    // the cell keeps its old sprite.
                                    if(block_go.GetComponent<SpriteRenderer>() != null)
                                    {
                                        cell.GetComponent<Image>().sprite = block_go.GetComponent<SpriteRenderer>().sprite;
                                    }
                                    else
                                    {
                                        for (int j = 0; j < block_go.childCount; j++)
                                        {
                                            SpriteRenderer spr = block_go.GetChild(j).GetComponent<SpriteRenderer>();
                                            if (spr == null) continue;
                                            GameObject image_go = new GameObject(block.type + "_sample_image_" + j);
                                            RectTransform image_go_rt = image_go.AddComponent<RectTransform>();
                                            image_go_rt.SetParent(cell.GetComponent<RectTransform>());
                                            image_go_rt.anchorMax = Vector2.one;
                                            image_go_rt.anchorMin = Vector2.zero;
                                            image_go_rt.offsetMax = Vector2.zero;
                                            image_go_rt.offsetMin = Vector2.zero;
                                            Image image = image_go.AddComponent<Image>();
                                            image.sprite = spr.sprite;
                                            // Moving the image to the front of the children list
                                            // draws it behind the cell's text label.
                                            image_go_rt.SetAsFirstSibling();
                                        }
                                    }
                                }


                                UnityEngine.Object.Destroy(go);
                            }
                            else
                            {
                                cell.GetComponent<Image>().sprite = sp;
                                if (cell.GetComponent<RectTransform>().childCount > 1)
                                    ClearCell(cell);
                            }
                        }
                        else
                        {
                            cell.GetComponent<Image>().sprite = cell.emptySprite;
                            if (cell.GetComponent<RectTransform>().childCount > 1)
                                ClearCell(cell);
                        }
					}
				}
				arrayCount++;
			}
		}

    }

    /// <summary>
    /// Removes every child of the cell except those with a Text, which keeps the label. The
    /// children are collected first, because detaching them while looping over child indexes would
    /// shift those indexes. Each one is detached before Destroy so the child count drops at once
    /// rather than at the end of the frame.
    /// </summary>
    private void ClearCell(GridCell cell)
    {
        RectTransform rt = cell.GetComponent<RectTransform>();
        List<Transform> transList = new List<Transform>();

        for (int i = 0;i< rt.childCount; i++)
        {                 
            if (rt.GetChild(i).GetComponent<Text>() == null)
            {
                transList.Add(rt.GetChild(i));              
            }      
        }

        for (int i = 0; i < transList.Count;i++)
        {
            transList[i].SetParent(null);
            UnityEngine.Object.Destroy(transList[i].gameObject);
        }
    }

    private void OnSaveClick()
	{
		editorData.pieceData.AddPiece (blockGridData);
	}

	private void OnLoadClick()
	{
        if (pieceList.selectedPiece != null)
        {
            // A fresh array clears any cells the loaded piece does not set.
            blockGridData = new int[5, 5];
            string[] blockArray = pieceList.selectedPiece.blocks.Split(',');
            for (int i = 0; i < blockArray.Length; i++)
            {
                // Values are laid out with x as the outer index. For example, i = 7 gives x = 1
                // and y = 2. More than 25 values throws IndexOutOfRangeException, and a
                // non-numeric value makes int.Parse throw.
                var x = Mathf.FloorToInt(i / 5);
                var y = (i % 5);
                var n = int.Parse(blockArray[i]);
                blockGridData[x, y] = n;
            }
            UpdataGrid();
        }
	}

    private void OnNewClick()
    {
        // A new all-zero array empties every cell on the next redraw.
        blockGridData = new int[5, 5];
        UpdataGrid();
    }
}
