/*
 * Events passed to UIBase.OnGameEvent, ranging from wins, losses and high scores to UI toggles and
 * item-collection updates.
 */
using UnityEngine;

public enum GameEvent {
	GAMEWON,
	GAMELOST,
	GAMESTART,
	NEWHIGHSCORE,
	GAME_STATUS_UPDATE,
	GAME_SECONDWIND,
	GAME_BOOSTER,
	MAPCLICK,
	GATECLICK,
	LIFE_NOT_ENOUGH,
	LEVEL_LOADED,
	DISABLE_UI,
	ENABLE_UI,
	POP_MESSAGE,
	MAP_LOADED,
	LOADING_REQUESTED,
	PIECE_RELEASED,
	PIECE_PICKED,
	COLLECT_ITEM_UPDATE
}
