/*
 * Loads level JSON from Resources, using an A/B test group folder for early levels, and caches the
 * most recently loaded level. LateInit stores the group letter in the local DB on first run, and
 * ResetABTestGroup can redraw it.
 */
using System;
using LevelMetaData;
using Newtonsoft.Json;
using UnityEngine;

internal class LevelProvider : Level, Provider
{
    private const String AB_TEST_KEY = "ab_test_id";
    
    private LevelData lastLevelData;
    private int levelId;
    
    public LevelProvider()
    {
    }

    public void Start()
    {
    }

    public void LateInit()
    {
        // Draws, saves and tracks a group only while no group is stored.
        if(!Locator.GetDB().HasKey(AB_TEST_KEY))
        {
            string userGroupId = GetRandomABTestID();
            Locator.GetDB().SetString(AB_TEST_KEY, userGroupId, true);
            Locator.GetUpsight().TrackEvent("player", "ab_test", "level_test_5", userGroupId, string.Empty);
        }
    }

    public LevelData GetLevelData(int level)
    {
        // Returns the cached data when the same level is requested again; ResetABTestGroup sets
        // levelId to -1 to force a reload.
        if (level == levelId)
            return lastLevelData;

        string assetPath = string.Empty;

        // Levels up to 25 always load from the group folder, and some groups extend that limit.
        // Group W at level 90 loads Levels/W/Level_90, while group T at level 61 falls back to
        // Levels/Level_61.
        if (level <= 25 || (GetABTestGroup() == "J" && level <= 40) || (GetABTestGroup() == "N" && level <= 60) ||
            (GetABTestGroup() == "O" && level <= 60) || (GetABTestGroup() == "S" && level <= 80) || (GetABTestGroup() == "T" && level <= 60) ||
            (GetABTestGroup() == "U" && level <= 60) || (GetABTestGroup() == "V" && level <= 60) || (GetABTestGroup() == "W" && level <= 95))
        {
            assetPath = "Levels/" + GetABTestGroup() + "/Level_" + level;
        }
        else
        {
            assetPath = "Levels/Level_" + level;
        }

        var levelAsset = Resources.Load(assetPath) as TextAsset;
        if (levelAsset != null)
        {
            string levelAssetContent = levelAsset.text;
            LevelMeta levelMeta = JsonConvert.DeserializeObject<LevelMeta>(levelAssetContent);
            lastLevelData = new LevelData(levelMeta);
            levelId = level;
            return lastLevelData;
        }

        throw new Exception("Level Asset couldn't be loaded : " + assetPath);
    }

    public LevelData GetLastLevelData()
    {
        return lastLevelData;
    }

    public string GetABTestGroup()
    {
        // Until a group is stored, the fallback is drawn afresh on each call and is not saved.
        return Locator.GetDB().GetString(AB_TEST_KEY, GetRandomABTestID());
    }

    public string ResetABTestGroup()
    {
        string userGroupId = GetRandomABTestID();
        Locator.GetDB().SetString(AB_TEST_KEY, userGroupId, true);
        levelId = -1;

        return userGroupId;
    }

    private string GetRandomABTestID()
    {
        // Range with int bounds yields 1 to 100, which gives T 30%, U 30%, V 20% and W 20%.
        int randomValue = UnityEngine.Random.Range(1, 101);

        if (randomValue <= 30)
        {
            return "T";
        }
        else if (randomValue > 30 && randomValue <= 60)
        {
            return "U";
        }
        else if (randomValue > 60 && randomValue <= 80)
        {
            return "V";
        }
        else if (randomValue > 80 && randomValue <= 100)
        {
            return "W";
        }
        else
        {
            return "T";
        }
    }

    public bool HasLevel(int level)
    {
        try
        {
            // Loads the whole level, which replaces the cache, and reports any exception,
            // including a missing asset, as false.
            return GetLevelData(level) != null;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public void Destroy()
    {
    }
}
