/*
 * A tool button that reports its toolType to the subscribed handler on click; the selected tool's
 * button is made non-interactable so it shows as the active one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorToolButton : MonoBehaviour {
	
	public OnToolButtonClick onToolButtonClick;
	
	public EditorToolType toolType;

	void Start () {
		GetComponent<Button>().onClick.AddListener(OnButtonClick);
	}

	private void OnButtonClick () {
		if (onToolButtonClick != null) {
			onToolButtonClick (toolType);
		}
	}

	public void SetSelected (bool value) {
		Button button = GetComponent<Button>();
		button.interactable = !value;
	}

	public delegate void OnToolButtonClick(EditorToolType toolType);

}
