/*
 * Runs the level screen while a level is played. On entry it builds the view for the selected
 * level. It then either reopens the booster chooser on a retry or opens the start-level popup,
 * which waits for the loading animation except on the tutorial level. Chosen boosters are bought
 * through Finance and parked in uiBase.selectedBoosters until OnStartLevelComplete sends them to
 * the game and clears them. Game events drive the score bar, the character's speech and animation,
 * and the won, lost, second-wind and no-life popups, whose callbacks move the state machine to
 * Loading or MapLoading. Pause, restart and map actions disable the level screen or game controls
 * and re-enable them on each way out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boosters;
using com.brataren.audio;

public class LevelScreenState : UIScreenState
{
	/// <summary>
	/// Fetched in Enter for selectedLevelId. It feeds BuildForLevel, the start popup, the booster
	/// checks and the score bar ratio.
	/// </summary>
	private LevelData levelData;
	/// <summary>
	/// Set only when GAME_SECONDWIND opens the no-moves popup, so the give-up, buy and store
	/// callbacks test it before clearing or reshowing that same popup.
	/// </summary>
	private NoMovesPopUp secondWindPopUp;
	/// <summary>
	/// Replaced each time OpenBoosterPopUp runs; OnBoosterShopClose puts the fresh one back into
	/// popup history.
	/// </summary>
	private LevelInfoPopUp boosterPopUp;

	public LevelScreenState (UIScreenState.Type stateType) : base(stateType)
	{
	}

	public override void Enter (UIRootBase uiBase)
	{
		base.Enter (uiBase);
		levelData = Locator.GetLevel().GetLevelData (stateMachine.uiBase.selectedLevelId);

		uiBase.ingameCanvas.gameObject.SetActive (true);
		uiBase.levelScreen.gameObject.SetActive(true);
		uiBase.levelScreen.SetInteractable(true);

		stateMachine.uiBase.levelScreen.NormalState();

		uiBase.levelScreen.BuildForLevel (levelData);
		uiBase.levelScreen.AddListeners ();

		uiBase.levelScreen.PauseButton.onClick.AddListener (OnPauseClick);

		Complete ();

		// The booster chooser reopens only when the state was entered with an "isRetry" key, as
		// GameWonRetryAction passes through Loading, and the level offers boosters. Only the key's
		// presence is checked, not its value.
		if (properties != null && properties.ContainsKey("isRetry") && LevelHasBooster(levelData))
		{
			OpenBoosterPopUp();
		}
		else
		{
			if (isTutorial())
			{
				CheckTutorialAndShowLevelStart();
			}
			else
			{
				// Off the tutorial level the start popup waits for the loading screen's out
				// animation; on the tutorial level it opens at once.
				LeanTween.delayedCall(UIConstant.LOADING_ANIMATION_OUT_DURATION, CheckTutorialAndShowLevelStart);
			}
		}
	}

	private void OpenBoosterPopUp()
	{
		// The second callback plays on with an empty list, so it takes the no-booster path of
		// BoosterPlayClick; the third does nothing.
		boosterPopUp = PopupController.Instance.OpenLevelInfoPopUp(stateMachine.uiBase.selectedLevelId, BoosterPlayClick, () =>
		{
			BoosterPlayClick(new List<BoosterType>());
		}, () => {
		});
	}

	/// <summary>
	/// With boosters chosen and enough balance for their total cost, stores the choice, buys each
	/// one and opens the start popup. If the balance falls short it opens the store instead, and
	/// closing the store reopens the chooser. An empty list clears any earlier choice and starts
	/// directly.
	/// </summary>
	private void BoosterPlayClick(List<BoosterType> boosterTypes)
	{
		if (boosterTypes.Count > 0)
		{
				if (UserHasBalanceFor (boosterTypes)) {
					stateMachine.uiBase.selectedBoosters = boosterTypes;
			
					for (int i = 0; i < boosterTypes.Count; i++) {
						// The purchase callbacks are empty, so the choice stays stored whatever
						// the purchase outcome.
						Locator.GetFinance ().Purchase (ItemMap.BoosterTypeToItem[boosterTypes[i]], () => {}, () => {});
					}

					CheckTutorialAndShowLevelStart ();
				} else {
						PopupController.Instance.OpenStore (OnBoosterShopClose);
				}
		} 
		else 
		{
			stateMachine.uiBase.selectedBoosters = null;
			CheckTutorialAndShowLevelStart ();
		}

	}

	/// <summary>
	/// Adds the cost of every listed booster, a duplicate counting each time, and compares the
	/// total with the balance. Costs 3 and 5 pass with balance 8 and fail with balance 7.
	/// </summary>
	private bool UserHasBalanceFor(List<BoosterType> boosterTypes)
	{
		Finance finance = Locator.GetFinance ();
		int cost = 0;

		for (int i = 0; i < boosterTypes.Count; i++) {
				cost += finance.GetCost(ItemMap.BoosterTypeToItem[boosterTypes[i]]);
		}

		return finance.GetBalance() >= cost;
	}

	/// <summary>
	/// Controls stay disabled from here until OnStartLevelComplete enables them again.
	/// </summary>
	private void CheckTutorialAndShowLevelStart()
	{
		if (isTutorial())
		{
			stateMachine.uiBase.levelScreen.TutorialState();
		}

		PopupController.Instance.OpenStartLevelPopUp (stateMachine.uiBase.selectedLevelId, levelData, OnStartLevelComplete);
		UICom.NotifyGame (UIEvent.GAME_DISABLE_CONTROLS);
	}

	private void OnStartLevelComplete()
	{
		UICom.NotifyGame (UIEvent.GAME_ENABLE_CONTROLS);

		// Boosters are reported to the game only for levels that offer them. A null selection
		// tells the game no booster is used, sending a list holding only None.
		if (LevelHasBooster (levelData))
		{
			List<BoosterType> boosters = UIStateMachine.Instance.uiBase.selectedBoosters;
			
			if (boosters != null)
			{
				NotifyBoosterUse (boosters);
				PopupController.Instance.CloseBackGround (false);
				UIStateMachine.Instance.uiBase.selectedBoosters = null;
			}
			else
			{
				UICom.NotifyGame (UIEvent.BOOSTERSELECT, new Dictionary<string, object> () {
					{ "use", false },
					{ "type", new List<BoosterType>(){ BoosterType.None } }
				});

				PopupController.Instance.CloseBackGround (true);
			}
		}
		
		// Runs on every path, after the booster branches too. The tutorial step listener is added
		// only once the level starts, and Exit removes it.
		PopupController.Instance.CloseBackGround(true);
		Locator.GetTutorial ().AddStepListener (OnStepChange);
	}

	/// <summary>
	/// Back goes to an open popup first. Otherwise it opens pause, except on the tutorial level,
	/// where it is ignored.
	/// </summary>
	public override void OnBack ()
	{
		base.OnBack ();

		if (PopupController.Instance.currentPopUp != null) {
			PopupController.Instance.currentPopUp.Back ();
		} else {
			if (isTutorial () == true)
				return;
			OnPauseClick ();
			return;
		}
	}

	/// <summary>
	/// True only for a non-empty list with no None entry, so a list holding None next to any other
	/// booster counts as no boosters.
	/// </summary>
	private bool LevelHasBooster(LevelData data)
	{
		if (data.boosts.Count > 0 && !data.boosts.Contains(BoosterType.None))
		{
			return true;
		}

		return false;
	}

	private bool isTutorial ()
	{
		return Configurator.TUTORIAL_LEVEL_ID == stateMachine.uiBase.selectedLevelId;
	}

	/// <summary>
	/// Steps not listed are ignored. The two level-loaded messages disable controls until
	/// OnTutorialPopUpClose re-enables them and reports MESSAGE_READ.
	/// </summary>
	private void OnStepChange (Step step)
	{
		string message = string.Empty;

		switch (step) {
		case Step.TUT1_PLACE_PIECE_MESSAGE:
			PopupController.Instance.OpenFingerTutorial (null);
			break;
		case Step.TUT1_HOLDING_PIECE:
			GameObject tut1FingerTutorialPopup = PopupFactory.GetPopUp("FingerTutorialPopUp", true);
			FingerTutorialPopUp tutFingerPopUp = tut1FingerTutorialPopup.GetComponent<FingerTutorialPopUp>();
			tutFingerPopUp.AnimateOut(null);
			break;
		case Step.TUT4_LEVELLOADED:
			message = Locator.GetLocalization ().GetString (Dict.TUT4_LEVELLOADED);
			PopupController.Instance.OpenTutorialPopUp (message, OnTutorialPopUpClose, "ui_button_cool");
			UICom.NotifyGame (UIEvent.GAME_DISABLE_CONTROLS);
			break;
		case Step.TUT7_LEVELLOADED:
			message = Locator.GetLocalization ().GetString (Dict.TUT7_LEVELLOADED);
			PopupController.Instance.OpenTutorialPopUp (message, OnTutorialPopUpClose, "ui_button_cool");
			UICom.NotifyGame (UIEvent.GAME_DISABLE_CONTROLS);
			break;
		}
	}

	private void OnTutorialPopUpClose ()
	{
		PopupController.Instance.CloseBackGround (true);
		PopupController.Instance.SwitchPopUpHistory (null);

		Locator.GetTutorial ().NotifyTutorial (TutorialEvent.MESSAGE_READ);
		UICom.NotifyGame (UIEvent.GAME_ENABLE_CONTROLS);
	}

	/// <summary>
	/// Disables the level screen and game controls. SettingsClosed restores both; the map and
	/// restart choices go through their own warning callbacks.
	/// </summary>
	private void OnPauseClick ()
	{
		DisableLevelScreen ();
		PopupController.Instance.OpenSettings (false, SettingsClosed, OnSettingsMapClick, null, OnRestartClick);
		UICom.NotifyGame (UIEvent.GAME_DISABLE_CONTROLS);
	}

	private void OnSettingsMapClick()
	{
		// Level 1 skips the warning: the finger tutorial popup is animated out and the map opens
		// directly.
		if (stateMachine.uiBase.selectedLevelId == 1)
		{
			GameObject tutorialFingerGameObject = PopupFactory.GetPopUp("FingerTutorialPopUp", true);
			FingerTutorialPopUp fingerTutorial = tutorialFingerGameObject.GetComponent<FingerTutorialPopUp>();
			fingerTutorial.AnimateOut();
			OnMapRestartApproved();
			return;
		}

		PopupController.Instance.OpenRestartWarning (OnMapRestartApproved, OnMapRestartCanceled);
	}

	private void OnMapRestartApproved ()
	{
		// -1 sends the map in with no target level, as in every map path here.
		stateMachine.uiBase.targetLevelId = -1;

		EnableLevelScreen ();
		NotifyEndGame ();
		EnableUI ();
		PopupController.Instance.SwitchPopUpHistory (null);
		PopupController.Instance.CloseBackGround (true);
		stateMachine.SetState(Type.MapLoading, true);
	}

	private void OnMapRestartCanceled ()
	{
		EnableLevelScreen ();
		PopupController.Instance.SwitchPopUpHistory (null);
		PopupController.Instance.CloseBackGround (true);
	}

	private void SettingsClosed()
	{
		PopupController.Instance.SwitchPopUpHistory (null);
		EnableLevelScreen ();
		UICom.NotifyGame (UIEvent.GAME_ENABLE_CONTROLS);
		PopupController.Instance.CloseBackGround (true);
	}

	/// <summary>
	/// On level 1 the game ends at once with no warning. Other levels open the warning and disable
	/// the screen until approval or cancel re-enables it.
	/// </summary>
	private void OnRestartClick ()
	{
		if (stateMachine.uiBase.selectedLevelId == 1)
		{
			GameObject tutorialFingerGameObject = PopupFactory.GetPopUp("FingerTutorialPopUp", true);
			FingerTutorialPopUp fingerTutorial = tutorialFingerGameObject.GetComponent<FingerTutorialPopUp>();
			fingerTutorial.AnimateOut();
			NotifyEndGame();
			return;
		}

		PopupController.Instance.OpenRestartWarning (OnRestartApproved, OnRestartCanceled);
		DisableLevelScreen ();
	}

	/// <summary>
	/// Shared by restart and leave-to-map: tells the game the level ended and plays the negative
	/// character sound.
	/// </summary>
	private void NotifyEndGame ()
	{
		UICom.NotifyGame(UIEvent.ENDGAME);
    	Locator.GetAudio().PlayEffect(Effect.SFX_CHARACTER_NEGATIVE);
   	}

	private void OnRestartCanceled ()
	{
		PopupController.Instance.SwitchPopUpHistory (null);
		EnableLevelScreen ();
		PopupController.Instance.CloseBackGround (true);
	}

	private void OnRestartApproved ()
	{
		PopupController.Instance.SwitchPopUpHistory (null);
		EnableLevelScreen ();
		NotifyEndGame ();
	}

	//If use boosters this is called
	private void NotifyBoosterUse (List<BoosterType> type)
	{
		UICom.NotifyGame (UIEvent.BOOSTERSELECT, new Dictionary<string, object> () {
			{ "use", true },
			{ "type", type }
		});
		
		PopupController.Instance.CloseBackGround (true);
	}

	/// <summary>
	/// The store replaced the chooser, so a new chooser opens and is pushed into popup history in
	/// its place.
	/// </summary>
	private void OnBoosterShopClose ()
	{
		OpenBoosterPopUp();
		PopupController.Instance.SwitchPopUpHistory (boosterPopUp);
	}

	private void OnCancelClick ()
	{
		PopupController.Instance.SwitchPopUpHistory (null);

		UICom.NotifyGame (UIEvent.BOOSTERSELECT, new Dictionary<string, object> () {
			{ "use", false },
			{ "type", BoosterType.None }
		});
		
		PopupController.Instance.CloseBackGround (true);
		Locator.GetTutorial ().AddStepListener (OnStepChange);
	}

	/// <summary>
	/// Reuses the single cached speech bubble from PopupController and does nothing if none is
	/// cached. It resets the bubble, sets the text, moves it into the speech container 30 units
	/// below its anchor and animates it.
	/// </summary>
	public void ShowSpeech (string value)
	{
		RectTransform speechArea = stateMachine.uiBase.levelScreen.speechContainer;
		CharacterSpeech cachedSpeech = PopupController.Instance.characterSpeechCache;

		if (cachedSpeech == null)
			return;
		
		cachedSpeech.Reset ();
		GameObject speech = cachedSpeech.gameObject;
		cachedSpeech.SetText (value);
		// Passing false keeps local layout values, so the anchoredPosition set next is relative to
		// speechContainer.
		speech.transform.SetParent (speechArea, false);
        speech.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -30);
		speech.SetActive (true);
		cachedSpeech.StartAnimation ();
	}

	public override void OnGameEvent (GameEvent e, IDictionary<string, object> param)
	{
		base.OnGameEvent (e, param);

		if (e == GameEvent.GAME_STATUS_UPDATE)
		{
			// Score is divided by the third star threshold as a float to avoid integer division. A
			// score of 1500 against a threshold of 3000 fills the bar to 0.5.
			stateMachine.uiBase.levelScreen.UpdateScoreBar((int)param["score"] / (float)levelData.goal.stars[2]);
		}

		if (e == GameEvent.POP_MESSAGE && !isTutorial())
		{

			// The message arrives boxed as an int and is cast through int to the enum.
			CharacterTalk talkEvent = (CharacterTalk)(int)param["message"];

			// Every talk event except a win or neutral talk shows a localized speech bubble.
			if (talkEvent != CharacterTalk.GAME_WON && talkEvent != CharacterTalk.TALK_NEUTRAL)
			{
				ShowSpeech(Locator.GetLocalization().GetString(CharacterTalkUtils.ToDict(talkEvent)));
			}

			// A big combo plays the guitar animation and a smaller combo the laugh; neutral, lost
			// and won each get their own reaction below.
			if(CharacterTalkUtils.isCombo(talkEvent))
			{
				Locator.GetAudio().PlayEffect(Effect.SFX_CHARACTER_POSITIVE);
				if (CharacterTalkUtils.isBigCombo(talkEvent))
				{
					stateMachine.uiBase.levelScreen.character.SetAnimation(UICharacterAnimation.Type.Guitar);
				}
				else
				{
					stateMachine.uiBase.levelScreen.character.SetAnimation (UICharacterAnimation.Type.Laugh);
				}
			}
			else if (talkEvent == CharacterTalk.TALK_NEUTRAL)
			{
				stateMachine.uiBase.levelScreen.character.SetAnimation(UICharacterAnimation.Type.Smile);
			}
			else if (talkEvent == CharacterTalk.GAME_LOST)
			{
				Locator.GetAudio().PlayEffect(Effect.SFX_CHARACTER_NEGATIVE);
				stateMachine.uiBase.levelScreen.character.SetLost (true);
				stateMachine.uiBase.levelScreen.character.SetAnimation(UICharacterAnimation.Type.Lost);
			}
			else if (talkEvent == CharacterTalk.GAME_WON)
			{
				Locator.GetAudio().PlayEffect(Effect.SFX_VICTORY);
				stateMachine.uiBase.levelScreen.character.SetWon (true);
				stateMachine.uiBase.levelScreen.character.SetAnimation(UICharacterAnimation.Type.None);
				PopupController.Instance.OpenLevelComplete (() => {
					PopupController.Instance.CloseBackGround (true);
				});
			}
		}

		if (e == GameEvent.LEVEL_LOADED)
		{
			EnableLevelScreen ();
		}

		// The won popup is skipped on the tutorial level, while a loss opens the lost popup on any
		// level.
		if (e == GameEvent.GAMEWON && !isTutorial())
		{
			PopupController.Instance.OpenGameWon (GameWonMapClickAction, GameWonRetryAction, param);
		}

		if (e == GameEvent.GAMELOST)
		{
			stateMachine.uiBase.levelScreen.character.SetLost (true);
			stateMachine.uiBase.levelScreen.character.SetAnimation(UICharacterAnimation.Type.Lost);

			PopupController.Instance.OpenGameLost(GameLostMapClickAction, GameWonRetryAction, param);
		}

		// Shows the lost look and re-enables UI before opening the no-moves popup, which is kept
		// in secondWindPopUp for its callbacks.
		if (e == GameEvent.GAME_SECONDWIND)
		{
			stateMachine.uiBase.levelScreen.character.SetLost (true);
			stateMachine.uiBase.levelScreen.character.SetAnimation(UICharacterAnimation.Type.Lost);

			EnableUI();
			secondWindPopUp = PopupController.Instance.OpenNoMoves(OnGiveUpClick, OnSecondWindClick, OnSecondWindStoreClick, param);
		}

		if (e == GameEvent.LIFE_NOT_ENOUGH)
		{
			StartNoLifeSequence();
		}

		if (e == GameEvent.DISABLE_UI)
		{
			DisableUI();
		}

		if (e == GameEvent.ENABLE_UI)
		{
			EnableUI ();
		}

		if (e == GameEvent.PIECE_PICKED)
		{
			stateMachine.uiBase.levelScreen.character.SetHolding(true);
			stateMachine.uiBase.levelScreen.character.SetAnimation(UICharacterAnimation.Type.Hold);
			
			if (stateMachine.uiBase.levelScreen.moves != null)
			{
				stateMachine.uiBase.levelScreen.moves.PickAnimation();
			}
		}
		
		if (e == GameEvent.PIECE_RELEASED)
		{
			stateMachine.uiBase.levelScreen.character.SetHolding(false);
			stateMachine.uiBase.levelScreen.character.SetAnimation(UICharacterAnimation.Type.None);
			
			if (stateMachine.uiBase.levelScreen.moves != null)
			{
				stateMachine.uiBase.levelScreen.moves.ReleaseAnimation();
			}
		}
	}

	private void EnableUI()
	{
		stateMachine.SetUIInteractable (true);
	}

	private void DisableUI()
	{
		stateMachine.SetUIInteractable (false);
	}

	/// <summary>
	/// Leaves for the map with no target level, opens the refill popup over it and disables map
	/// controls until OnRefillLivesClosed re-enables them.
	/// </summary>
	private void StartNoLifeSequence()
	{
		stateMachine.uiBase.targetLevelId = -1;
		
		stateMachine.SetState(UIScreenState.Type.MapLoading, true, null);
		
		PopupController.Instance.OpenRefillLives(OnRefillLivesClosed);
		UICom.NotifyGame(UIEvent.MAP_DISABLE_CONTROLS);
	}
	
	private void OnRefillLivesClosed()
	{
		PopupController.Instance.CloseBackGround(true);
		UICom.NotifyGame(UIEvent.MAP_ENABLE_CONTROLS);
	}

	private void DisableLevelScreen ()
	{
		stateMachine.uiBase.levelScreen.SetInteractable (false);
	}

	private void EnableLevelScreen ()
	{
		stateMachine.uiBase.levelScreen.SetInteractable (true);
	}
	
	/// <summary>
	/// Tells the game the second wind was declined. The close action is dropped before Clear, and
	/// the level screen is re-enabled even when no popup is held.
	/// </summary>
	private void OnGiveUpClick(Item item)
	{
		if (secondWindPopUp)
		{
			secondWindPopUp.actionOnClose = null;
			secondWindPopUp.Clear ();
			PopupController.Instance.CloseBackGround(true);
			PopupController.Instance.SwitchPopUpHistory(null);
		}

		EnableLevelScreen();
		UICom.NotifyGame(UIEvent.SECONDWINDSELECT, new Dictionary<string, object>() {
			{ "use", false }
		});
	}
	
	/// <summary>
	/// If the balance covers the item, the game is told to continue before the purchase runs, the
	/// character drops its lost look and the popup animates out and clears. Otherwise the store
	/// opens and, when it closes, the popup returns with its listeners.
	/// </summary>
	private void OnSecondWindClick(Item item)
	{
		EnableLevelScreen();
		
		if (Locator.GetFinance().HasBalanceFor(item))
		{
			UICom.NotifyGame(UIEvent.SECONDWINDSELECT, new Dictionary<string, object>() {
				{ "use", true }
			});

			PopupController.Instance.CloseBackGround(false);

			Locator.GetFinance().Purchase(item, () => {}, () => {});
			stateMachine.uiBase.levelScreen.character.SetLost(false);
			stateMachine.uiBase.levelScreen.character.SetAnimation(UICharacterAnimation.Type.None);

			if (secondWindPopUp)
			{
				secondWindPopUp.AnimateOut(secondWindPopUp.Clear);
			}
		}
		else
		{
			PopupController.Instance.OpenStore (OnSecondWindStoreClose);
		}
	}
	
	private void OnSecondWindStoreClick (Item item)
	{
		PopupController.Instance.OpenStore (OnSecondWindStoreClose);
	}
	
	private void OnSecondWindStoreClose()
	{
		if (secondWindPopUp != null)
		{
			secondWindPopUp.AnimateIn(secondWindPopUp.AddListeners);
			PopupController.Instance.CloseBackGround(true);
		}
	}
	
	private void OnCloseNoLifeClick()
	{
		stateMachine.uiBase.targetLevelId = -1;
		
		stateMachine.SetState(UIScreenState.Type.MapLoading, true);
		PopupController.Instance.CloseBackGround(true);
	}
	
	/// <summary>
	/// Serves as retry for both the won and lost popups. With a life left it re-enters through
	/// Loading with "isRetry", so Enter reopens the booster chooser; with none it runs the no-life
	/// sequence.
	/// </summary>
	private void GameWonRetryAction()
	{
		if (Locator.GetLife().HasLife())
		{
			stateMachine.SetState(UIScreenState.Type.Loading, true, new Dictionary<string, object>()
			                      {
				{ "isRetry", true }
			});
			PopupController.Instance.CloseBackGround(true);
		}
		else
		{
			StartNoLifeSequence();
		}
	}

	/// <summary>
	/// Targets the level after the one played if that is below the current level, else the current
	/// level. Selected 3 with current 7 gives 4; selected 6 with current 7 gives 7. The target is
	/// kept only if that level exists and is not completed, otherwise -1.
	/// </summary>
	private void GameWonMapClickAction()
	{
		int targetLevel;

		LevelProgress levelProgress = Locator.GetLevelProgress ();

		if (stateMachine.uiBase.selectedLevelId + 1 < levelProgress.GetCurrentLevel())
		{
			targetLevel = stateMachine.uiBase.selectedLevelId + 1;
		}
		else
		{
			targetLevel = levelProgress.GetCurrentLevel();
		}

		if (Locator.GetLevel().HasLevel(targetLevel) && !Locator.GetLevelProgress().HasCompleted(targetLevel))
		{
			stateMachine.uiBase.targetLevelId = targetLevel;
		}
		else
		{
			stateMachine.uiBase.targetLevelId = -1;
		}
		stateMachine.SetState(UIScreenState.Type.MapLoading, true);
		PopupController.Instance.CloseBackGround(true);
	}

	private void GameLostMapClickAction()
	{
		stateMachine.uiBase.targetLevelId = -1;
		
		stateMachine.SetState(UIScreenState.Type.MapLoading, true);
		PopupController.Instance.CloseBackGround(true);
	}

	/// <summary>
	/// Listeners are removed at once. Hiding the screen waits for the loading animation through
	/// RemoveLevelScreen.
	/// </summary>
	public override void Exit (UIRootBase uiBase)
	{
		base.Exit (uiBase);

		Locator.GetTutorial ().RemoveStepListener (OnStepChange);

		uiBase.levelScreen.PauseButton.onClick.RemoveAllListeners ();

		Complete ();

		LeanTween.delayedCall (UIConstant.LOADING_ANIMATION_OUT_DURATION, RemoveLevelScreen);
	}
	
	/// <summary>
	/// A delayed callback gets no argument, so uiBase is read from UIStateMachine.Instance. It also
	/// drops the level popups that the Loading state cached.
	/// </summary>
	private void RemoveLevelScreen()
	{
		UIRootBase uiBase = UIStateMachine.Instance.uiBase;

		uiBase.levelScreen.gameObject.SetActive(false);
		uiBase.levelScreen.RemoveListeners();
		uiBase.levelScreen.Reset ();
		
		uiBase.ingameCanvas.gameObject.SetActive (false);

		PopupController.Instance.ClearLevelPopupCache ();
	}
}
