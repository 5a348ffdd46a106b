using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;


/// <summary>
/// Editable state of one level: grid, pieces, goals, initial blocks, boosts; sizes are floats
/// truncated to int for arrays.
/// </summary>
public class EditorLevelData
{
    private float _gridHeight = 10f;
    private float _gridWidth = 10f;
    public GridType[,] _mapGrid;
    private EditorData editorData;

    public string fileName = string.Empty;
    public LevelMetaData.LevelInfo levelInfo = new LevelMetaData.LevelInfo();
    public Goals.Data goal = new Goals.Data();
    public List<InitialBlock> initialBlocks = new List<InitialBlock>();
    public LevelMetaData.Pieces pieces = new LevelMetaData.Pieces();
    public List<Boosters.BoosterType> boosts = new List<Boosters.BoosterType>();
    public SecondWindType secondWindType;
    
    public EditorLevelData(EditorData editorData)
    {
        this.editorData = editorData;
    }

    #region GridSize

    public float GridWidth
    {
        get { return _gridWidth; }
        // Changing a dimension discards the whole grid layout back to NORMAL.
        set
        {
            _gridWidth = value;
            ResetGridData();
            DispatchGridSizeChange();
        }
    }

    /// <summary>
    /// Gets or sets the height of the grid.
    /// </summary>
    /// <value>The height of the grid.</value>
    public float GridHeight
    {
        get { return _gridHeight; }
        set
        {
            _gridHeight = value;
            ResetGridData();
            DispatchGridSizeChange();
        }
    }
    #endregion GridSize
    #region GridMap

    /// <summary>
    /// Gets or sets the map grid containing the grid setup
    /// </summary>
    /// <value>The map grid.</value>
    public GridType[,] MapGrid
    {
        get
        {
            if (_mapGrid == null)
            {
                // Lazily built so the grid matches the current size on first use.
                _mapGrid = GetNewGrid();
            }
            return _mapGrid;
        }
        set { _mapGrid = value; }
    }
    #endregion GridMap

    public void Destroy()
    {
        editorData = null;
    }
    #region Pieces

    /// <summary>
    /// Adds a piece to the level.
    /// </summary>
    /// <returns>The piece to level.</returns>
    /// <param name="pieceInfoToAdd">Piece info to add.</param>
    public LevelMetaData.Pieces.PieceInfo AddPieceToLevel(LevelMetaData.Pieces.PieceInfo pieceInfoToAdd)
    {
        LevelMetaData.Pieces.PieceInfo clonedPiece = null;
        // Returns null when a piece with the same id is already on the level.
        if (!HasPieceOnLevel(pieceInfoToAdd))
        {
            clonedPiece = ClonePiece(pieceInfoToAdd);
            pieces.piece_map.Add(clonedPiece);
            editorData.DispatchLevelPieceDataChange();
        }
        return clonedPiece;
    }

    /// <summary>
    /// Clones the piece.
    /// </summary>
    /// <returns>The piece.</returns>
    /// <param name="p">P.</param>
    private LevelMetaData.Pieces.PieceInfo ClonePiece(LevelMetaData.Pieces.PieceInfo p)
    {
        // Shallow copy: the level keeps its own weight while sharing block data.
        return new LevelMetaData.Pieces.PieceInfo() { blocks = p.blocks, piece_id = p.piece_id, weight = p.weight };
    }

    /// <summary>
    /// Removes the piece from level.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void RemovePieceFromLevel(int id)
    {
        LevelMetaData.Pieces.PieceInfo deletePiece = pieces.piece_map.Find(x => x.piece_id == id);
        if (deletePiece != null)
        {
            pieces.piece_map.Remove(deletePiece);
            editorData.DispatchLevelPieceDataChange();
        }
    }

    /// <summary>
    /// Determines whether this instance has piece on level the specified id.
    /// </summary>
    /// <returns><c>true</c> if this instance has piece on level the specified id; otherwise, <c>false</c>.</returns>
    /// <param name="id">Identifier.</param>
    public bool HasPieceOnLevel(int id)
    {
        // False both when the id is not in the database and when it is not on the level.
        LevelMetaData.Pieces.PieceInfo pieceToCheck = editorData.pieceData.GetPiece(id);
        if (pieceToCheck != null)
        {
            return pieces.piece_map.Exists(x => x.piece_id == id);
        }
        return false;
    }

    /// <summary>
    /// Determines whether this instance has piece on level the specified pInfo.
    /// </summary>
    /// <returns><c>true</c> if this instance has piece on level the specified pInfo; otherwise, <c>false</c>.</returns>
    /// <param name="pInfo">P info.</param>
    public bool HasPieceOnLevel(LevelMetaData.Pieces.PieceInfo pInfo)
    {
        return pieces.piece_map.Exists(x => x.piece_id == pInfo.piece_id);
    }
    #endregion Pieces

    #region PieceSequence

    /// <summary>
    /// Adds the piece sequnece info.
    /// </summary>
    /// <returns>The piece sequnece info.</returns>
    /// <param name="pInfo">P info.</param>
    public LevelMetaData.Pieces.PieceSequenceInfo AddPieceSequneceInfo(LevelMetaData.Pieces.PieceInfo pInfo)
    {
        LevelMetaData.Pieces.PieceSequenceInfo psi = new LevelMetaData.Pieces.PieceSequenceInfo();
        // New sequence entries always start at index 0; removal takes the very entry given, so
        // several for the same piece stay apart.
        psi.index = 0;
        psi.piece_id = pInfo.piece_id;
        pieces.piece_sequence.Add(psi);
        return psi;
    }

    /// <summary>
    /// Removes the piece sequnece info.
    /// </summary>
    /// <param name="deleteInfo">Delete info.</param>
    public void RemovePieceSequneceInfo(LevelMetaData.Pieces.PieceSequenceInfo deleteInfo)
    {
        LevelMetaData.Pieces.PieceSequenceInfo psi = pieces.piece_sequence.Find(x => x == deleteInfo);
        if (psi != null)
        {
            pieces.piece_sequence.Remove(psi);
        }
    }
    #endregion PieceSequence

    /// <summary>
    /// Updates the inital block.
    /// </summary>
    /// <param name="initBlock">Init block.</param>
    public void UpdateInitalBlock(int[,] initBlock)
    {
        // Rebuilds from a row-major array; zeros are empty cells, stored as x = column, y = row.
        initialBlocks.Clear();
        int height = initBlock.GetLength(0);
        int width = initBlock.GetLength(1);
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                if (initBlock[i, j] != 0)
                {
                    InitialBlock iBlock = new InitialBlock();
                    iBlock.block_id = initBlock[i, j];
                    iBlock.x = j;
                    iBlock.y = i;
                    initialBlocks.Add(iBlock);
                }
            }
        }
    }

    /// <summary>
    /// Gets the initial block array.
    /// </summary>
    /// <returns>The initial block array.</returns>
    public int[,] GetInitialBlockArray()
    {
        int[,] arrayData = new int[(int)GridHeight, (int)GridWidth];
        
        foreach(InitialBlock iBlock in initialBlocks)
        {
            // Blocks outside the current grid size throw.
            arrayData[iBlock.y, iBlock.x] = iBlock.block_id;
        }
        return arrayData;
	}

	#region Goals
	public Goals.Mode AddGoalMode ()
	{
		Goals.Mode mode = new Goals.Mode();
		goal.modes.Add (mode);

		return mode;
	}

	public void RemoveGoalMode (Goals.Mode mode)
	{
		if (goal.modes.Contains (mode)) {
			goal.modes.Remove(mode);
		}
	}
	#endregion Goals

    #region Private Methods
    /// <summary>
    /// dispatches a change in the grid size.
    /// </summary>
    private void DispatchGridSizeChange()
    {
        editorData.DispatchLevelSizeUpdate();
    }

    private void ResetGridData()
    {
        MapGrid = GetNewGrid();
    }

    /// <summary>
    /// Gets new GridType[,] with default grid type set to NORMAL.
    /// </summary>
    /// <returns>The new grid.</returns>
    private GridType[,] GetNewGrid()
    {
        GridType[,] grid = new GridType[(int)GridHeight, (int)GridWidth];
        for (int i = 0; i < GridHeight; i++)
        {
            for (int j = 0; j < GridWidth; j++)
            {
                grid[i, j] = GridType.NORMAL;
            }
        }
        return grid;
    }
    #endregion
    
    #region Load&Save
    /// <summary>
    /// Sets the level data from save.
    /// </summary>
    /// <param name="saveData">Save data.</param>
    public void SetLevelDataFromSave(LevelMetaData.LevelMeta saveData)
    {
        Debug.Log("SetLevelDataFromSave");
        // Sets fields directly so the size setters do not reset the grid and dispatch twice.
        _gridWidth = saveData.grid.width;
        _gridHeight = saveData.grid.height;
        ResetGridData();
        int trav = 0;
        for (int i = 0; i < GridHeight; i++)
        {
            for (int j = 0; j < GridWidth; j++)
            {
                // One character per cell, row-major; a grid type above 9 or a short string throws.
                MapGrid[i, j] = (GridType)int.Parse(saveData.grid.data[trav].ToString());
                trav++;
            }
        }
        levelInfo = saveData.level_info;
        // Save objects are taken by reference, not copied.
        goal = saveData.goal;
        initialBlocks = saveData.initial_blocks;
        pieces = saveData.pieces;
        boosts = saveData.boost;
        secondWindType = saveData.second_wind;
        editorData.DispatchLevelDataChange();
    }

    /// <summary>
    /// Gets the save data.
    /// </summary>
    /// <returns>The save data.</returns>
    public LevelMetaData.LevelMeta GetSaveData()
    {
        LevelMetaData.LevelMeta readyData = new LevelMetaData.LevelMeta();
        readyData.grid = new LevelMetaData.Grid();
        readyData.grid.width = (int)GridWidth;
        readyData.grid.height = (int)GridHeight;
        readyData.grid.data = GetMapGridAsString();

        readyData.level_info = levelInfo;
        readyData.goal = goal;
        readyData.initial_blocks = initialBlocks;
        readyData.pieces = pieces;
        readyData.boost = boosts;
        readyData.second_wind = secondWindType;
        return readyData;
    }

    /// <summary>
    /// Gets the map grid as a string for saving.
    /// </summary>
    /// <returns>The map grid as string.</returns>
    private string GetMapGridAsString()
    {
        string gridData = string.Empty;
        for (int i = 0; i < GridHeight; i++)
        {
            for (int j = 0; j < GridWidth; j++)
            {
                // Row-major, one digit per cell; e.g. a 2x2 grid of type 0 gives "0000".
                gridData += ((int)MapGrid[i, j]).ToString();
            }
        }
        return gridData;
    }
    #endregion

    #region Boosts
    /// <summary>
    /// Boosts are kept unique.
    /// </summary>
    public void AddBoostType(Boosters.BoosterType boost)
    {
        if(!boosts.Contains(boost))
        {
            boosts.Add(boost);
        }
    }

    public void RemoveBoostType(Boosters.BoosterType boost)
    {
        if(boosts.Contains(boost))
        {
            boosts.Remove(boost);
        }
    }
    #endregion Boosts
}
