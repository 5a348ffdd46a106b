/*
 * Subscribes every tool button to one handler that stores the chosen tool in EditorData and
 * disables only the matching button. Init selects the default tool. Holding left Control switches
 * to the rubber tool, and releasing it restores the tool cached at the press.
 */
using UnityEngine;

public class EditorToolContainer : MonoBehaviour {

	private EditorData editorData;

	public EditorToolButton[] toolButtons;

	private EditorToolType cacheTool;

	public void Init (EditorData editorData) {
		this.editorData = editorData;

		for (int i=0; i<toolButtons.Length; i++) {
			toolButtons [i].onToolButtonClick += OnToolButtonClick;
		}

		OnToolButtonClick (LevelEditorConstants.DefaultToolType);
	}

	private void OnToolButtonClick (EditorToolType toolType) {
		editorData.SetSelectedTool (toolType);

		for (int i=0; i<toolButtons.Length; i++) {

			var toolButton = toolButtons [i];
			toolButton.SetSelected (toolType == toolButton.toolType);
		}
	}

	public void Update () {
		
		if (Input.GetKeyDown (KeyCode.LeftControl)) {
			// The tool is cached before switching, so the release restores the tool that was
			// active before the rubber.
			cacheTool = editorData.GetToolType (editorData.selectedTool);
			OnToolButtonClick (EditorToolType.RUBBER);
		}

		if (Input.GetKeyUp (KeyCode.LeftControl)) {
			OnToolButtonClick (cacheTool);
		}
	}
}
