/// <summary>
/// These events are sent to GameBase.OnUIEvent along with a parameter dictionary.
/// </summary>
public enum UIEvent {
	LOADGAME,
	ENDGAME,					//no game related stuff here.
	SECONDWINDSELECT,
	BOOSTERSELECT,
	SHOWMAP,
	MAP_ENABLE_CONTROLS,
	MAP_DISABLE_CONTROLS,
	CLEARBOARD,
	CLEARMAP,
	GAME_ENABLE_CONTROLS,
	GAME_DISABLE_CONTROLS,
	MAP_LEVEL_PROGRESS
}
