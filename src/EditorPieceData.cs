using System.Collections.Generic;

/// <summary>
/// Editor piece data.
/// </summary>
public class EditorPieceData
{
    //Piece Data
    public int lastIndex;
    public List<LevelMetaData.Pieces.PieceInfo> pieces;

    #region OnChange
    public delegate void EditorPieceDataChange();
    public EditorPieceDataChange onChange;
    #endregion OnChange

    public EditorPieceData(List<LevelMetaData.Pieces.PieceInfo> data, int lastIndex)
    {
        this.pieces = data;
        this.lastIndex = lastIndex;
        CheckLastIndex();
    }

    /// <summary>
    /// Gets the piece info pool.
    /// </summary>
    /// <returns>The piece info pool.</returns>
    public List<LevelMetaData.Pieces.PieceInfo> GetPieceInfos()
    {
        return pieces;
    }

    /// <summary>
    /// Adds the piece.
    /// </summary>
    /// <param name="blockGridData">Block grid data.</param>
    public void AddPiece(int[,] blockGridData)
    {
        // Encodes a 5x5 grid row-major as comma-separated values; the comma check j + i < 8 is on
        // the sum, not the cell position.
        LevelMetaData.Pieces.PieceInfo newPiece = new LevelMetaData.Pieces.PieceInfo();
        newPiece.piece_id = GetNextUniqueID();
        newPiece.weight = LevelEditorConstants.DefaultPieceWeight;
        string blockData = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                blockData += blockGridData[i, j].ToString();
                if (j + i < 8)
                {
                    blockData += ",";
                }
            }
        }
        newPiece.blocks = blockData;
        pieces.Add(newPiece);
        DispatchChange();
    }

    /// <summary>
    /// Gets the piece.
    /// </summary>
    /// <returns>The piece.</returns>
    /// <param name="id">Identifier.</param>
    public LevelMetaData.Pieces.PieceInfo GetPiece(int id)
    {
        return pieces.Find(x => x.piece_id == id);
    }

    /// <summary>
    /// Dispatchs the change event.
    /// </summary>
    void DispatchChange()
    {
        if (onChange != null)
        {
            onChange();
        }
    }

    /// <summary>
    /// Checks the last index.
    /// </summary>
    void CheckLastIndex()
    {
        // Finds the first id from 1 above every id in use and raises lastIndex to just below it,
        // so new ids skip all the ids already used.
        int uId = 1;
        while (pieces.Exists(x => x.piece_id >= uId))
        {
            uId++;
        }
        if (lastIndex < uId - 1)
        {
            lastIndex = uId - 1;
        }
    }

    /// <summary>
    /// Gets the next unique ID.
    /// </summary>
    /// <returns>The next unique identifier.</returns>
    public int GetNextUniqueID()
    {
        // Ids are only ever incremented, never reused.
        lastIndex++;
        return lastIndex;
    }
}
