/*
 * Converts a deserialized LevelMeta into the arrays and maps the game reads: a grid of GridType
 * rows, copied booster and initial block lists, and 5 by 5 piece layouts with their weights and
 * sequence order. The LevelMetaData classes mirror the JSON shape of a level file. The
 * parameterless constructor leaves every field at its default, for callers that fill fields by
 * hand.
 */
using System.Collections.Generic;
using LevelMetaData;

public class LevelData
{
    public int levelId;
    public int move;
    public int height;
    public int width;
    public GridType[][] baseData;
    public List<Boosters.BoosterType> boosts;
    public List<InitialBlock> initialBlocks;
    public Goals.Data goal;
    public SecondWindType secondWind;
    public LevelCharacter character;
    public LevelTheme theme;
    public Dictionary<int, Blocks.Data[][]> pieceMap;
    public Dictionary<int, int> pieceWeights;
    public Dictionary<int, int> pieceSequence;
    LevelMetaData.LevelMeta levelMeta;

    public LevelData()
    {
        levelMeta = null;
    }

    public LevelData(LevelMeta levelMeta)
    {
        this.levelMeta = levelMeta;
        convertMetaToBase();
    }

    private void convertMetaToBase()
    {
        levelId = levelMeta.level_info.level_id;
        move = levelMeta.level_info.move;
        height = levelMeta.grid.height;
        width = levelMeta.grid.width;
        baseData = new GridType[height][];
        for (int i = 0; i < height; i++)
        {
            baseData[i] = new GridType[width];
        }
        for (int h = 0; h < height; h++)
        {
            for (int w = 0; w < width; w++)
            {
                // Grid data is a string with one digit per cell in row-major order, so it needs at
                // least width times height characters and each cell value is 0 to 9. With width 4,
                // row 1 column 2 reads character 6.
                baseData[h][w] = (GridType)(int.Parse(levelMeta.grid.data[h * width + w].ToString()));
            }
        }
        // The entries go into new lists, so later edits to boosts or initialBlocks do not change
        // the meta lists.
        boosts = new List<Boosters.BoosterType>();
        foreach (Boosters.BoosterType boost in levelMeta.boost)
        {
            boosts.Add(boost);
        }
        initialBlocks = new List<InitialBlock>();
        foreach (InitialBlock initialBlock in levelMeta.initial_blocks)
        {
            initialBlocks.Add(initialBlock);
        }
        goal = levelMeta.goal;
        secondWind = levelMeta.second_wind;
        character = levelMeta.level_info.character;
        theme = levelMeta.level_info.theme;
        pieceMap = new Dictionary<int, Blocks.Data[][]>();
        pieceWeights = new Dictionary<int, int>();
        foreach (LevelMetaData.Pieces.PieceInfo piecesInfo in levelMeta.pieces.piece_map)
        {
            Blocks.Data[][] datas = new Blocks.Data[5][];
            for (int i = 0; i < 5; i++)
            {
                datas[i] = new Blocks.Data[5];
            }
            string[] blocks = piecesInfo.blocks.Split(',');
            for (int j = 0; j < 5; ++j)
            {
                for (int i = 0; i < 5; ++i)
                {
                    // The 25 comma-separated numbers run row by row over i; with i 1 and j 2 the
                    // number read is at index 7.
                    int blockNumber = int.Parse(blocks[i * 5 + j]);
                    datas[i][j] = Blocks.Blocks.blockDict[blockNumber];
                }
            }
            // Dictionary.Add throws on a repeated piece_id, and likewise on a repeated sequence
            // index below.
            pieceMap.Add(piecesInfo.piece_id, datas);
            pieceWeights.Add(piecesInfo.piece_id, piecesInfo.weight);
        }
        pieceSequence = new Dictionary<int, int>();
        foreach (LevelMetaData.Pieces.PieceSequenceInfo pieceSO in levelMeta.pieces.piece_sequence)
        {
            // Maps each sequence index to a piece_id from pieceMap.
            pieceSequence.Add(pieceSO.index, pieceSO.piece_id);
        }
    }

}

namespace LevelMetaData
{
    public class Grid
    {
        public int width;
        public int height;
        /// <summary>
        /// One digit character per cell, row by row.
        /// </summary>
        public string data;
    }

    public class LevelInfo
    {
        public int level_id;
        public int move;
        public LevelCharacter character;
        public LevelTheme theme;
    }

    public class LevelMeta
    {
        public LevelInfo level_info;
        /// <summary>
        /// These start as empty lists, so a level file that omits them still converts with empty
        /// lists.
        /// </summary>
        public List<Boosters.BoosterType> boost = new List<Boosters.BoosterType>();
        public List<InitialBlock> initial_blocks = new List<InitialBlock>();
        public Grid grid;
        public Goals.Data goal;
        public SecondWindType second_wind;
        public Pieces pieces;
    }

    public class Pieces
    {
        public List<PieceSequenceInfo> piece_sequence = new List<PieceSequenceInfo>();
        public List<PieceInfo> piece_map = new List<PieceInfo>();

        public class PieceSequenceInfo
        {
            public int index;
            public int piece_id;
        }
        public class PieceInfo
        {
            public int piece_id;
            /// <summary>
            /// Twenty-five comma-separated block numbers for one 5 by 5 piece.
            /// </summary>
            public string blocks;
            public int weight;
        }
    }
}
