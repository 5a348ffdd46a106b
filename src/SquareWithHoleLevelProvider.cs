/*
 * For any level, builds a square grid of NORMAL cells, 5 to 9 per side, with a centered square
 * hole of EMPTY cells 0 to 3 wide. Only baseData is set.
 */
using System;
using UnityEngine;

internal class SquareWithHoleLevelProvider : Level, Provider
{
    private LevelData lastLevelData;

    public SquareWithHoleLevelProvider()
    {
    }

    public void Start()
    {
        Debug.Log("SquareWithHoleLevelProvider starting.");
    }

    public LevelData GetLevelData(int level)
    {
        var levelData = new LevelData();
        int squareDimension = UnityEngine.Random.Range(5, 10);
        int holeSize = UnityEngine.Random.Range(0, 4);
        var grid = new GridType[squareDimension][];

        for (int i = 0; i < squareDimension; ++i)
        {
            grid[i] = new GridType[squareDimension];

            for (int j = 0; j < squareDimension; ++j)
            {
                grid[i][j] = GridType.NORMAL;
            }
        }

        // Integer halving keeps the hole exactly holeSize wide. With side 7 and hole 3 the span is
        // 2 to 4; with side 8 and hole 2 it is 3 to 4; a hole of 0 leaves no empty cells.
        for (int i = (squareDimension - holeSize) / 2; i < (squareDimension + holeSize) / 2; ++i)
        {
            for (int j = (squareDimension - holeSize) / 2; j < (squareDimension + holeSize) / 2; ++j)
            {
                grid[i][j] = GridType.EMPTY;
            }
        }

        levelData.baseData = grid;

        lastLevelData = levelData;
        return levelData;
    }

    public LevelData GetLastLevelData()
    {
        return lastLevelData;
    }

    public bool HasLevel(int level)
    {
        return true;
    }

    public void LateInit()
    {
        
    }

    public string GetABTestGroup()
    {
        return string.Empty;
    }

    public string ResetABTestGroup()
    {
        return string.Empty;
    }

    public void Destroy()
    {
    }
}
