using System.Collections.Generic;
using System;

/// <summary>
/// Editor data.
/// Tracks EditorLevelData, tools, piece data etc
/// </summary>
public class EditorData
{
    //Data
    public EditorLevelData levelData;
    public EditorPieceData pieceData;

    //Services
    public SampleTextureService textureService;

    //Selected Data
    public Blocks.Data selectedBlock;
    public GridType selectedGridType;

    //Tools
    private readonly Dictionary<EditorToolType, IEditorTool> tools;
    public IEditorTool selectedTool;
    
    public EditorData()
    {
        // levelData needs this instance to raise change events.
        levelData = new EditorLevelData(this);
        textureService = new SampleTextureService(this);

        // Only pencil and rubber are registered; other tool types are ignored by SetSelectedTool.
        tools = new Dictionary<EditorToolType, IEditorTool>();
        tools[EditorToolType.PENCIL] = new PencilTool();
        tools[EditorToolType.RUBBER] = new RubberTool();
    }

    /// <summary>
    /// Sets the selected tool.
    /// </summary>
    /// <param name="toolType">Tool type.</param>
    public void SetSelectedTool(EditorToolType toolType)
    {
        if(tools.ContainsKey(toolType))
        {
            selectedTool = tools[toolType];
        }
    }

    /// <summary>
    /// Gets the type of the tool for.
    /// </summary>
    /// <returns>The tool type.</returns>
    /// <param name="tool">Tool.</param>
    public EditorToolType GetToolType(IEditorTool tool)
    {
        // Unregistered tools fall back to PENCIL.
        foreach(KeyValuePair<EditorToolType, IEditorTool> kvp in tools)
        {
            if(kvp.Value == tool)
            {
                return kvp.Key;
            }
        }
        //Shouldnt be here
        return EditorToolType.PENCIL;
    }

    /// <summary>
    /// Gets the type of the selected tool.
    /// </summary>
    /// <returns>The selected tool type.</returns>
    public EditorToolType? GetSelectedToolType()
    {
        // Returns null when no registered tool is selected.
        foreach(KeyValuePair<EditorToolType, IEditorTool> kvp in tools)
        {
            if(kvp.Value == selectedTool)
            {
                return kvp.Key;
            }
        }
        //Shouldnt be here
        return null;
    }

    #region OnLevelSizeUpdate

    public delegate void OnLevelSizeChange();
    public OnLevelSizeChange onLevelSizeChange;

    /// <summary>
    /// Dispatchs the level size update event.
    /// </summary>
    public void DispatchLevelSizeUpdate()
    {
        if (onLevelSizeChange != null)
        {
            onLevelSizeChange();
        }
    }
    #endregion OnLevelSizeUpdate

    #region OnLevelGridMap

    public delegate void OnLevelGridMapUpdate();
    public OnLevelGridMapUpdate onLevelGridMapUpdate;

    /// <summary>
    /// Dispatchs the grid map change event.
    /// </summary>
    public void DispatchGridMapUpdate()
    {
        if (onLevelGridMapUpdate != null)
        {
            onLevelGridMapUpdate();
        }
    }
    #endregion OnLevelGridMap 
    
    #region OnLevelDataChange

    public delegate void OnLevelDataChange();
    public OnLevelDataChange onLevelDataChange;

    /// <summary>
    /// Dispatchs the level data change.
    /// </summary>
    public void DispatchLevelDataChange()
    {
        if (onLevelDataChange != null)
        {
            onLevelDataChange();
        }
    }
    #endregion OnLevelDataChange

    #region OnLevelPieceDataChange

    public delegate void OnLevelPieceDataChange();
    public OnLevelPieceDataChange onLevelPieceDataChange;

    /// <summary>
    /// Dispatchs the level piece data change event.
    /// </summary>
    public void DispatchLevelPieceDataChange()
    {
        if (onLevelPieceDataChange != null)
        {
            onLevelPieceDataChange();
        }
    }
    #endregion OnLevelPieceDataChange
    
    /// <summary>
    /// Sets the piece database.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <param name="lastIndex">Last index.</param>
    public void SetPieceDatabase(List<LevelMetaData.Pieces.PieceInfo> value, int lastIndex)
    {
        // Replaces the whole piece database; lastIndex may be raised by EditorPieceData.
        pieceData = new EditorPieceData(value, lastIndex);
    }
    #region SelectedBlock

    /// <summary>
    /// Sets the type of the block to place.
    /// </summary>
    /// <param name="info">Info.</param>
    public void SetSelectedBlock(Blocks.Data info)
    {
        selectedBlock = info;
    }

    #endregion

    #region SelectedGrid

    /// <summary>
    /// Sets the type of the grid to modify.
    /// </summary>
    /// <param name="type">Type.</param>
    public void SetSelectedGridType(GridType type)
    {
        selectedGridType = type;
    }
    #endregion SelectedGrid
    
    /// <summary>
    /// Gets the block info for I.
    /// </summary>
    /// <returns>The block info for I.</returns>
    /// <param name="bID">B I.</param>
    public Blocks.Data GetBlockInfoForID(int bID)
    {
        // Throws if bID is not in the block dictionary.
        return Blocks.Blocks.blockDict[bID];
    }

    /// <summary>
    /// Gets the boost types list.
    /// </summary>
    /// <returns>The boost types list.</returns>
    public List<Boosters.BoosterType> GetBoostTypesList()
    {
        List<Boosters.BoosterType> result = new List<Boosters.BoosterType>();
        foreach (Boosters.BoosterType bType in Enum.GetValues(typeof(Boosters.BoosterType)))
        {
            result.Add(bType);
        }
        return result;
    }

    public string[] GetBoostTypesAsString()
    {
        return System.Enum.GetNames(typeof(Boosters.BoosterType));
    }

    /// <summary>
    /// Gets the second wind types list.
    /// </summary>
    /// <returns>The second wind types list.</returns>
    public List<SecondWindType> GetSecondWindTypes()
    {
        List<SecondWindType> result = new List<SecondWindType>();
        foreach (SecondWindType bType in Enum.GetValues(typeof(SecondWindType)))
        {
            result.Add(bType);
        }
        return result;
    }

    /// <summary>
    /// Gets the character types list.
    /// </summary>
    /// <returns>The character types list.</returns>
    public List<LevelCharacter> GetCharacterTypes()
    {
        List<LevelCharacter> result = new List<LevelCharacter>();
        foreach (LevelCharacter cType in Enum.GetValues(typeof(LevelCharacter)))
        {
            result.Add(cType);
        }
        return result;
    }

    /// <summary>
    /// Gets the grid types list.
    /// </summary>
    /// <returns>The grid types list.</returns>
    public List<GridType> GetGridTypes()
    {
        List<GridType> result = new List<GridType>();
        foreach (GridType gType in Enum.GetValues(typeof(GridType)))
        {
            result.Add(gType);
        }
        return result;
    }

    /// <summary>
    /// Gets the level theme types list.
    /// </summary>
    /// <returns>The level theme types list.</returns>
    public List<LevelTheme> GetLevelThemeTypes()
    {
        List<LevelTheme> result = new List<LevelTheme>();
        foreach (LevelTheme lType in Enum.GetValues(typeof(LevelTheme)))
        {
            result.Add(lType);
        }
        return result;
    }
}
