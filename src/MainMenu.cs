/*
 * Labels the main menu buttons, gives each its MainMenuType, and keeps the current file-name label
 * in step with the level data.
 */
using UnityEngine;
using UnityEngine.UI;

class MainMenu{

    private MainMenuButton[] mainButtons;
    private EditorData editorData;
    private Text fileNameTextField;
    /// <summary>
    /// Buttons are assigned by their order in GetComponentsInChildren. The menu object therefore
    /// needs at least seven MainMenuButton children in this order, or indexing throws. FindChild
    /// looks only for a child named FileNameText, and a miss makes GetComponent fail on null.
    /// </summary>
    public void Init(GameObject gameObject, EditorData data)
    {
        mainButtons = gameObject.GetComponentsInChildren<MainMenuButton>();
        mainButtons[0].SetView("Level Info", MainMenuType.INFO);
        mainButtons[1].SetView("Grid Editor", MainMenuType.GRID);
        mainButtons[2].SetView("Initial Blocks", MainMenuType.LEVEL_INIT);
        mainButtons[3].SetView("Level Piece Select", MainMenuType.LEVEL_PIECE_SELECT);
        mainButtons[4].SetView("Piece Sequence", MainMenuType.PIECE_SEQ);
        mainButtons[5].SetView("Piece Editor", MainMenuType.PIECE);
        mainButtons[6].SetView("Screenshot", MainMenuType.SCREENSHOT);

        editorData = data;
        // Every level data change rewrites the label from levelData.fileName.
        editorData.onLevelDataChange += OnLevelDataChange;
        fileNameTextField = gameObject.transform.FindChild("FileNameText").GetComponent<Text>();
    }

    private void OnLevelDataChange()
    {
        UpdateFileName(editorData.levelData.fileName);
    }

    /// <summary>
    /// Also called for FILE_NAME_UPDATE. For example, a path ending in Level_3.json shows as two
    /// lines: the header, then the full path.
    /// </summary>
    public void UpdateFileName(string path)
    {
        fileNameTextField.text = "Current File :\n" + path;
    }
}
