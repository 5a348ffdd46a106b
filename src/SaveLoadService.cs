/*
 * Moves level and piece data between EditorData and JSON files. Initialize finds or creates the
 * piece data file, loads it into EditorData, and subscribes so that every piece change rewrites
 * the file, then raises onPiecesLoaded. Save and Load go through file dialogs, remember the chosen
 * folder in PlayerPrefs and announce the file name through LevelEditorContext. The static
 * levelReport reads the numbered level files on its own.
 */
using System;
using System.Collections.Generic;
using LevelMetaData;
using static LevelMetaData.Pieces;
using Newtonsoft.Json;
using UnityEngine;
using System.IO;
using UnityEditor;

class SaveLoadService
{
    private EditorData editorData;
    public Action<string> onPiecesLoaded;
    
    #region Init
    /// <summary>
    /// Must run before Save, Load or SavePieceData, which all read editorData.
    /// </summary>
    public void Initialize(EditorData ed)
        {
            editorData = ed;
            InitializePieceData();
        }
        
        /// <summary>
        /// Attached to pieceData.onChange, so each change rewrites the whole piece file.
        /// </summary>
        void OnPieceDataChange()
        {
            SavePieceData();
        }
    #endregion

    #region Save Load
    public void Save()
    {
        // The dialog proposes Level_<level_id>.json in the last used folder. A cancelled dialog
        // returns an empty string, and nothing is written.
        string path = EditorUtility.SaveFilePanel("Save Level", GetDialogLocation(), "Level_" + editorData.levelData.levelInfo.level_id, "json");
        if (path == string.Empty)
        {
            return;
        }
        // GetSaveData is serialized rather than levelData itself. StreamWriter replaces any
        // existing file.
        string json = JsonConvert.SerializeObject(editorData.levelData.GetSaveData());
        using (StreamWriter writer = new StreamWriter(path))
        {
            writer.Write(json);
        }
        OnLevelFile(path);
        Debug.Log("Level saved: " + path);
    }

    public void Load()
    {
        string path = EditorUtility.OpenFilePanel("Load Level", GetDialogLocation(), "json");
        if (path == string.Empty)
        {
            return;
        }
        string json;
        using (StreamReader reader = new StreamReader(path))
        {
            json = reader.ReadToEnd();
        }
        // Invalid JSON throws here, before the file name or folder is recorded.
        editorData.levelData.SetLevelDataFromSave(JsonConvert.DeserializeObject<LevelMeta>(json));
        OnLevelFile(path);
        Debug.Log("Level loaded: " + path);
    }

    /// <summary>
    /// The file dialog opens in the last location, or at first in the folder the level report reads.
    /// </summary>
    private string GetDialogLocation()
    {
        string location = GetLastLocation();
        return location == string.Empty ? Application.dataPath + "/Resources/Levels" : location;
    }

    /// <summary>
    /// Sets the file name on levelData, then stores the folder, then raises FILE_NAME_UPDATE so the
    /// menu label shows the path.
    /// </summary>
    private void OnLevelFile(string path)
    {
        editorData.levelData.fileName = path;
        RecordLastLocation(path);
        LevelEditorContext.OnMenuEvent(EditorEventType.FILE_NAME_UPDATE, new Dictionary<string, object> { { "fileName", path } });
    }

    /// <summary>
    /// Reads Level_1.json, Level_2.json and onward until the first missing number. A gap ends the
    /// report, so with no Level_4, Level_5 is never read. Each level becomes one tab-separated
    /// line, and the whole text is logged once.
    /// </summary>
    public static void levelReport()
    {
        string output = string.Empty;

        int levelNumber = 0;

        bool hasLevel = true;
        while (hasLevel)
        {
            levelNumber++;
            string path = (Application.dataPath + "/Resources/Levels/Level_" + levelNumber + ".json");
            if (!File.Exists(path))
            {
                hasLevel = false;
                break;
            }

            string json;

            using (StreamReader reader = new StreamReader(path))
            {
                json = reader.ReadToEnd();
            }

            LevelMeta levelMeta = JsonConvert.DeserializeObject<LevelMeta>(json);

            string goals = string.Empty;

            foreach (var mode in levelMeta.goal.modes)
            {
                foreach (var pair in mode.data)
                {
                    var goalValue = pair.Key.ToString();
                    // The key "target" is reported as "score", so target 5000 becomes
                    // "score:5000,". Every goal, boost and star entry keeps a trailing comma.
                    if (pair.Key.ToString() == "target")
                    {
                        goalValue = "score";
                    }
                    goals += goalValue + ":" + pair.Value.ToString() + ",";
                }
            }

            var boostbase = string.Empty;

            foreach (var boost in levelMeta.boost)
            {
                boostbase += boost.ToString() + ",";
            }
            var stars = string.Empty;

            foreach (int i in levelMeta.goal.stars)
            {
                stars += i + ",";
            }

            output +=
                System.IO.Path.GetFileNameWithoutExtension(path) + "\t" +
                "Move:" + levelMeta.level_info.move + "\t" +
                "Goal: " + goals + "\t" +
                "Boosts:" + boostbase + "\t" +
                "SecondWind:" + levelMeta.second_wind + "\t" +
                "Stars:" + stars  + "\t" +
                 "pet:" + levelMeta.level_info.character + "\t" +
                "theme:"  + levelMeta.level_info.theme + "\t" +
                "\n";
        }
        Debug.Log(output);
    }
    #endregion

    #region PersistenceKeys
    /// <summary>
    /// Only the folder is stored, so a path ending in Levels/Level_3.json records the Levels
    /// folder.
    /// </summary>
    private void RecordLastLocation(string path)
    {
        path = Path.GetDirectoryName(path);
        PlayerPrefs.SetString("LastSaveLoadLoacation", path);
    }

    private string GetLastLocation()
    {
        return PlayerPrefs.GetString("LastSaveLoadLoacation", string.Empty);
    }

    /// <summary>
    /// Returns false when no location is stored or the stored file no longer exists, which sends
    /// InitializePieceData to the default path.
    /// </summary>
    private bool CheckPieceData()
    {
        if (!PlayerPrefs.HasKey("PieceDataLocation"))
        {
            return false;
        }
        string path = PlayerPrefs.GetString("PieceDataLocation");

        return File.Exists(path);
    }
    #endregion

    /// <summary>
    /// With no piece data file, PieceData.json in the persistent data folder is read; when it is
    /// missing too, it is made from the pieces the shipped levels were made with.
    /// </summary>
    public void InitializePieceData()
    {
        if (!CheckPieceData())
        {
            string path = Path.Combine(Application.persistentDataPath, "PieceData.json");
            PlayerPrefs.SetString("PieceDataLocation", path);
            // An existing PieceData.json is kept as it is, and its path is stored for later runs.
            if (!File.Exists(path))
            {
                File.WriteAllText(path, Resources.Load<TextAsset>("LevelEditor/PieceData").text);
            }
        }
        LoadPieceData();
    }


    /// <summary>
    /// With no subscriber, the load finishes silently.
    /// </summary>
    private void DispatchLoaded(string path)
    {
        if (onPiecesLoaded != null)
        {
            onPiecesLoaded(path);
        }
    }

    private void WriteDefaultPieceData(string path)
    {
        WritePieceData(LevelEditorConstants.DefaultPieceData, path, 1);
        editorData.SetPieceDatabase(LevelEditorConstants.DefaultPieceData, 1);
        editorData.pieceData.onChange += OnPieceDataChange;

    }

    /// <summary>
    /// Wrapping the list and counter in PieceInfoWrapper keeps the file readable by LoadPieceData.
    /// Each write replaces the file and logs the JSON.
    /// </summary>
    private void WritePieceData(List<PieceInfo> pieceInfos, string path, int lastIndex)
    {
        PieceInfoWrapper wrapper = new PieceInfoWrapper();
        wrapper.arr = pieceInfos;
        wrapper.lastIndex = lastIndex;

        string json = JsonConvert.SerializeObject(wrapper);
        Debug.Log(json);
        using (StreamWriter writer = new StreamWriter(path))
        {
            writer.Write(json);
        }
    }

    public void LoadPieceData()
    {
        string path = PlayerPrefs.GetString("PieceDataLocation");
        string json;

        using (StreamReader reader = new StreamReader(path))
        {
            json = reader.ReadToEnd();
        }

        var wrapper = JsonConvert.DeserializeObject<PieceInfoWrapper>(json);
        // JSON that deserializes to null leaves the database unset and never raises
        // onPiecesLoaded, so LevelEditor never builds its UI.
        if (wrapper != null)
        {
            editorData.SetPieceDatabase(wrapper.arr, wrapper.lastIndex);
            editorData.pieceData.onChange += OnPieceDataChange;
            DispatchLoaded(path);
        }
    }

    /// <summary>
    /// Writes the current pieces and lastIndex to the location that InitializePieceData stored.
    /// </summary>
    public void SavePieceData()
    {
        string path = PlayerPrefs.GetString("PieceDataLocation");
        WritePieceData(editorData.pieceData.GetPieceInfos(), path, editorData.pieceData.lastIndex);
    }
}
