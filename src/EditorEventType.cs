/// <summary>
/// Editor UI actions, from menu and load or save clicks to file name updates.
/// </summary>
public enum EditorEventType {
	MAIN_MENU_CLICK,
	GRID_EDITOR_CLICK,
	LOAD_CLICK,
	SAVE_CLICK,
	OPEN_PIECEPATH_UI,
	FILE_NAME_UPDATE
}
