/*
 * Two buttons that raise SAVE_CLICK and LOAD_CLICK through LevelEditorContext with a null
 * dictionary. LevelEditor.onMenuEvent handles both without reading that dictionary, by calling
 * SaveLoadService Save or Load.
 */
using LevelMetaData;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LoadSaveMenu : MonoBehaviour {

    public Button loadButton;
    public Button saveButton;

	// Use this for initialization
	void Start () {
	    loadButton.onClick.AddListener(OnLoadClick);
        saveButton.onClick.AddListener(OnSaveClick);
	}
    private void OnSaveClick()
    {
        LevelEditorContext.OnMenuEvent(EditorEventType.SAVE_CLICK, null);
    }
    private void OnLoadClick()
    {
        LevelEditorContext.OnMenuEvent(EditorEventType.LOAD_CLICK, null);
    }
}
