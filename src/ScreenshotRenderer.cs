/*
 * Builds a one-off image of the current level: a block of level info text with the initial block
 * grid below it. Init fills the text and builds an InitialBlockEditor in gridContainer.
 * TakeScreenShot must be called after that, once a frame can be drawn. Its coroutine captures the
 * region, saves it as a JPG, then removes the editor and destroys this object, so each instance
 * takes one screenshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UIExtensions;
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotRenderer : MonoBehaviour {

    /// <summary>
    /// PlayerPrefs key for the screenshot folder, kept separate from the save/load folder key.
    /// </summary>
    private static string SAVE_LOCATION = "LastLevelScreenshotSaveLoacation";

    private InitialBlockEditor initialBlockEditor;

    public RectTransform gridContainer;
    public Text infoText;

    private String FileName;

// Use this for initialization
    public void Init(EditorData editorData)
    {
        // Kept to name the JPG after the level file.
        FileName = editorData.levelData.fileName;
        SetLevelInfo(editorData.levelData);

        initialBlockEditor = new InitialBlockEditor();
        initialBlockEditor.Init(gridContainer, editorData);
        initialBlockEditor.AddToContainer(gridContainer);
        initialBlockEditor.Added();

        initialBlockEditor.OnLevelChange();
    }

    public void TakeScreenShot()
    {
        StartCoroutine(ScreenshotCourotine());
    }

    /// <summary>
    /// The FileName line appears only when a file is set. Stars, goal modes and boosts each print
    /// on one line; for example, stars 1000, 2000 and 3000 give "Stars:: 1000 2000 3000 ".
    /// </summary>
    private void SetLevelInfo(EditorLevelData levelData)
    {
        string infoString = string.Empty;

        if (levelData.fileName != string.Empty)
        {
            infoString += "FileName: " + levelData.fileName + "\n";
        }

        infoString += "Moves:: " + levelData.levelInfo.move + "\n";

        infoString += "Stars:: ";
        for (int i = 0; i < levelData.goal.stars.Count; i++)
        {
            infoString += levelData.goal.stars[i] + " ";
        }
        infoString += "\n";

        infoString += "Goals:: " + "\n";
        for (int j = 0; j < levelData.goal.modes.Count; j++)
        {
            infoString += levelData.goal.modes[j].type + " { ";
            var m = levelData.goal.modes[j].data;
            foreach (var pair in m)
            {
                infoString += pair.Key + ": " + pair.Value + " ";
            }
            infoString += "}";
        }
        infoString += "\n";
        
        infoString += "Boosts:: ";
        for (int j = 0; j < levelData.boosts.Count; j++)
        {
            infoString += levelData.boosts[j] + " ";
        }
        infoString += "\n";

        infoString += "Second Wind:: " + levelData.secondWindType + "\n";

        infoString += "Character:: " + levelData.levelInfo.character + "\n";
        infoString += "Theme:: " + levelData.levelInfo.theme;

        infoText.text = infoString;
    }

    IEnumerator ScreenshotCourotine()
    {
        // The grid is moved down by the info text's height so the two stack without overlap. The
        // captured height is grid height plus text height, so a 400 grid with 120 of text gives
        // 520.
        gridContainer.anchoredPosition = new Vector2(0,-1 *infoText.GetComponent<RectTransform>().GetHeight());
        Vector2 size = new Vector2(
            initialBlockEditor.GetBlockGridWidth(),
            initialBlockEditor.GetBlockGridHeight()+infoText.GetComponent<RectTransform>().GetHeight()); 

        // Waiting for the end of the frame lets the moved grid be drawn before ReadPixels copies
        // it.
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(Mathf.CeilToInt(size.x), Mathf.CeilToInt(size.y),TextureFormat.RGB24, false);
        // The read starts at the top-left: y is Screen.height minus the rounded-up height.
        texture.ReadPixels(new Rect(0, Screen.height - Mathf.CeilToInt(size.y), size.x, size.y), 0, 0);
        texture.Apply();

        yield return null;

        byte[] bytes = texture.EncodeToJPG(100);
        // With no file dialog here, the JPG goes next to the last screenshot (the persistent data
        // folder at first), named after the level file.
        string location = GetLastLocation() == string.Empty ? Application.persistentDataPath : GetLastLocation();
        // A file name ending in Level_3.json gives Level_3.jpg, and with no file the name is
        // Level.jpg. An existing JPG with that name is overwritten.
        string path = System.IO.Path.Combine(location, (FileName == string.Empty ? "Level" : System.IO.Path.GetFileNameWithoutExtension(FileName)) + ".jpg");
        System.IO.File.WriteAllBytes(path, bytes);
        RecordLastLocation(location);
        Debug.Log("Screenshot saved: " + path);

        // The texture is destroyed a frame after encoding, then Clear tears everything down.
        yield return null;
        Destroy(texture);
        Clear();
    }

    private void Clear()
    {
        // The editor is removed from the container and its listeners dropped before this object is
        // detached and destroyed.
        initialBlockEditor.RemoveFromContainer(gridContainer);
        initialBlockEditor.RemoveListeners();
        initialBlockEditor.Clear();
        initialBlockEditor = null;
        GetComponent<RectTransform>().SetParent(null);
        Destroy(this.gameObject);
    }

    private void RecordLastLocation(string path)
    {
        PlayerPrefs.SetString(SAVE_LOCATION , path);
    }

    private string GetLastLocation()
    {
        return PlayerPrefs.GetString(SAVE_LOCATION, string.Empty);
    }
}
