/*
 * Builds a random grid for any requested level and sets only baseData, leaving every other
 * LevelData field at its default; HasLevel accepts every level.
 */
using System;
using UnityEngine;

internal class MockLevelProvider : Level, Provider
{
    private LevelData lastLevelData;

    public MockLevelProvider()
    {
    }

    public void Start()
    {
        Debug.Log("Mock Level Provider starting.");
    }

    public LevelData GetLevelData(int level)
    {
        // The level number is used only for this log line.
        Debug.Log("Returning mock data for level: " + level);

        var levelData = new LevelData();
        // Range with int bounds excludes 20, so each side is 3 to 19 cells.
        int width = UnityEngine.Random.Range(3, 20);
        int height = UnityEngine.Random.Range(3, 20);
        var grid = new GridType[height][];

        int gridTypeLength = Enum.GetValues(typeof(GridType)).Length;

        for (int h = 0; h < height; h++)
        {
            grid[h] = new GridType[width];

            for (int w = 0; w < width; w++)
            {
                // Casting 0 to count-1 matches GridType members only where its values run from
                // zero without gaps.
                grid[h][w] = (GridType)UnityEngine.Random.Range(0, gridTypeLength);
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
