/*
 * Top-level scene controller. On start it loads the configuration, spends a life if the
 * game_wasInGame flag is stored, registers with UICom and spawns the UI prefab. OnUIEvent then
 * switches between the social map and a level board. Both initBoard and initMap call clearAll
 * first, so the map and board fields never both hold an object. After each switch, a coroutine
 * sets the main camera's orthographic size at the end of the frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using com.brataren.audio;

public class Game : MonoBehaviour, GameBase {
	
	public GameObject boardPrefab;
	public GameObject uiPrefab;
	
	private Board board;
	private SocialMap.Map map;
	
	void Start () {
		Application.targetFrameRate = 30;
		Screen.autorotateToPortraitUpsideDown = true;
		
		Configurator.LoadConfiguration();
		Locator.GetAudio().SetScene(Scene.MAP);
		
		// The flag is removed before the life is spent, so one stored flag costs exactly one life.
		if(Locator.GetDB().GetBool("game_wasInGame", false)) {
			Locator.GetDB().Remove("game_wasInGame");
			Locator.GetLife().SpendLife();
		}
		
		UICom.RegisterGame(this);
		
		initUI();
		
		// The map refreshes on Facebook changes only while it exists; see
		// OnFacebookEventWhileMapOpen.
		Locator.GetFacebookManager().AddFacebookListener(OnFacebookEventWhileMapOpen);
	}
	
	private void initUI() {
		GameObject ui = (GameObject) Instantiate(uiPrefab, Vector3.zero, Quaternion.identity);
	}
	
	private void initLevel(int level) {
		
		// With no life left, no board is built, and the UI gets LIFE_NOT_ENOUGH instead of
		// LEVEL_LOADED.
		if(Locator.GetLife().HasLife()) { 
			LevelData levelData = Locator.GetLevel().GetLevelData(level);
			
			initBoard(level, levelData);
			
			StartCoroutine(initBoardCamera());
			
			UICom.NotifyUI(GameEvent.LEVEL_LOADED);
		} else {
			UICom.NotifyUI(GameEvent.LIFE_NOT_ENOUGH);
		}
	}
	
	private void initBoard(int levelId, LevelData levelData) {
		clearAll();

		Locator.GetAudio().SetScene(Scene.GAME);

		// The new board is parented under this object, and Init receives both the level id and the
		// data looked up for it.
		board = ((GameObject) Instantiate(boardPrefab, Vector3.zero, Quaternion.identity)).GetComponent<Board>();
		board.transform.parent = gameObject.transform;
        board.Init(levelId, levelData);
	}
	
	private void initMap() {
		clearAll();
		
		Locator.GetAudio().SetScene(Scene.MAP);
		
		map = SocialMap.Map.DrawMap();
		
		StartCoroutine(initMapCamera());
		
		UICom.NotifyUI(GameEvent.MAP_LOADED);
	}
	
	private void removeMap() {
		map.Destroy();
		map = null;
	}
	
	/// <summary>
	/// Yields until the end of the frame, then copies the new board's GetCameraSize into the main
	/// camera.
	/// </summary>
	private System.Collections.IEnumerator initBoardCamera() {
		yield return new WaitForEndOfFrame();
		Camera.main.camera.orthographicSize = board.GetCameraSize();
	}
	
	private System.Collections.IEnumerator initMapCamera() {
		yield return new WaitForEndOfFrame();
		Camera.main.camera.orthographicSize = map.GetCameraSize();
	}
	
	private void clearAll() {
		if(map != null) {
			removeMap();
		}
		
		if(board != null) {
			board.Destroy();
			board = null;
		}
	}
	
	/// <summary>
	/// Parameters are read by key and cast. LOADGAME and MAP_LEVEL_PROGRESS need an int under
	/// level, and SECONDWINDSELECT and BOOSTERSELECT need a bool under use. A value of another type
	/// makes the cast throw.
	/// </summary>
	public void OnUIEvent(UIEvent e, IDictionary<string, object> param) {
		switch(e) {
		case UIEvent.LOADGAME:
			initLevel((int)param["level"]);
			break;
		case UIEvent.ENDGAME:
			// ENDGAME, SECONDWINDSELECT and BOOSTERSELECT use board without a null check, so they
			// need a loaded level.
			board.GameOver(false, Board.GameOverReason.UserLeft);
			break;
		case UIEvent.CLEARBOARD:
			if(board != null) {
				board.Destroy();
			}
			break;
		case UIEvent.CLEARMAP:
			if(map != null) {
				map.Destroy();
				map = null;
			}
			break;
		case UIEvent.SECONDWINDSELECT:
			board.OnSecondWindSelect((bool)param["use"]);
			break;
		case UIEvent.BOOSTERSELECT:
			board.OnBoosterSelect((bool)param["use"], (List<Boosters.BoosterType>)param["type"]);
			break;
		case UIEvent.SHOWMAP:
			initMap();
			break;
		case UIEvent.MAP_ENABLE_CONTROLS:
			if(map != null) {
				map.EnableControls();
			}
			break;
		case UIEvent.MAP_DISABLE_CONTROLS:
			if(map != null) {
				map.DisableControls();
			}
			break;
		case UIEvent.GAME_ENABLE_CONTROLS:
			if(board != null) {
				board.EnableControls();
			}
			break;
		case UIEvent.GAME_DISABLE_CONTROLS:
			if(board != null) {
				board.DisableControls();
			}
			break;
		case UIEvent.MAP_LEVEL_PROGRESS:
			if(map != null) {
				map.Progress((int)param["level"], (bool)param["isGate"], () => {
				});
			}
			break;
		}
	}
	
	private void OnFacebookEventWhileMapOpen(FacebookEvent anEvent) {
		// Only a successful login or a logout refreshes the map, and only while a map is shown.
		if(anEvent == FacebookEvent.LOGIN_SUCCESSFUL || anEvent == FacebookEvent.LOGOUT) {
			if(map != null) {
				map.OnFacebookUpdate();
			}
		}
	}
	
	private void OnApplicationQuit() {
		// Tears down the services held by Locator when the application quits.
		Locator.Destroy();
	}
}
