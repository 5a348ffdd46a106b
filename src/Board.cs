/*
 * Runs one level. Init builds the controllers around one shared MessageBus, then creates the grid
 * and the piece tray. It then either asks the UI to pick boosters or starts play at once. After
 * each placement, UpdateBoard clears complete lines and runs pending spells, repeating itself
 * after each spell delay. Once effects are idle it checks for game over, and the EFFECTS_COMPLETE
 * event calls it again when effects finish. GameState decides when controls may be enabled and
 * whether quitting costs a life. GameOver hands off to a BonusController whose callback reports
 * results, saves progress and shows the result screen.
 */
using Blocks;
using Goals;
using Boosters;
using Cascades;
using Effects;
using com.brataren.analytics;
using UnityEngine;
using System.Collections.Generic;

public class Board : MonoBehaviour, MessageBus.Subscriber
{

    /// <summary>
    /// Set to true in Init for levels other than 1, and set back to false on quit during play and
    /// in the game-over callback.
    /// </summary>
    public const string LEFT_IN_GAME_FLAG = "game_wasInGame";

    private static readonly float CUBESIZE = 1f;
    private static readonly float SPACING = 0.06f;

    private PieceTray pieceTray;
    private Grid grid;
    private Controller controller;
    private SpellController spellController;
    private MoveCounter moveCounter;
    private MessageBus messageBus;
    private ScoreController scoreController;
    private GoalController goalController;
    private StarController starController;
    private SecondWindController secondWindController;
    private BoosterController boosterController;
    private CascadeController cascadeController;
    private EffectController effectController;
    private AchievementsController achievementsController;
    private LeaderboardController leaderboardController;

    private long gameStart;

    private int levelId;

    // control
    private GameState state;
    /// <summary>
    /// Captured in GameOver before the bonus sequence runs, so the analytics report the moves left
    /// at the moment the game ended.
    /// </summary>
    private int lastMovesLeft;

    public enum GameOverReason
    {
        None,
        NoValidMove,
        NoMovesLeft,
        UserLeft,
    }

    private enum GameState
    {
        BoosterSelect,
        InProgress,
        Over
    }

    /// <summary>
    /// Components are built before UpdateBoard, because UpdateBoard needs the grid, the controllers
    /// and the spell controller.
    /// </summary>
    public void Init(int levelId, LevelData levelData)
    {
        this.levelId = levelId;
        initComponents(levelData);
        UpdateBoard();
        // Level 1 never sets this flag and never spends a life, here or on quit or loss.
        if (this.levelId != 1){
            Locator.GetDB().SetBool(LEFT_IN_GAME_FLAG, true);
        }

        if (this.levelId == 1)
        {
            Locator.GetTutorial().NotifyTutorial(TutorialEvent.LEVEL1_LOADED);
        }
        else if (this.levelId == Configurator.TUTORIAL_CASCADE_LEVEL_ID)
        {
            Locator.GetTutorial().NotifyTutorial(TutorialEvent.LEVEL4_LOADED);
        }
        else if (this.levelId == Configurator.TUTORIAL_FRUIT_LEVEL_ID)
        {
            Locator.GetTutorial().NotifyTutorial(TutorialEvent.LEVEL7_LOADED);
        }
    }

    public Grid GetGrid()
    {
        return grid;
    }

    public PieceTray GetPieceTray()
    {
        return pieceTray;
    }

    public static float GetCubeSize()
    {
        return CUBESIZE;
    }

    public static float GetSpacing()
    {
        return SPACING;
    }

    public MessageBus GetMessageBus()
    {
        return messageBus;
    }

    public MoveCounter GetMoveCounter()
    {
        return moveCounter;
    }

    /// <summary>
    /// Both values scale with the grid's largest margin; a margin of 6 gives a camera size of 12
    /// and a drag shift of 2.
    /// </summary>
    public float GetCameraSize()
    {
        return grid.GetMaxMargin() * 2;
    }

    public float GetDragShift()
    {
        return grid.GetMaxMargin() / 3;
    }

    public bool IsPlacementAvailable(Piece piece)
    {
        return grid.IsPlacementAvailable(piece);
    }

    public void OnPiecePlaced()
    {
        // The move is spent before UpdateBoard, so the game-over check sees the new count.
        moveCounter.SpendMoves(1);
        UpdateBoard();
    }

    /// <summary>
    /// With spells pending, this method calls itself again after the delay that ExecuteSpells
    /// returns. This repeats until no spells are left, and only then is game over checked.
    /// </summary>
    public void UpdateBoard()
    {
        grid.HitComplete();
        UpdateUI();
        if (spellController.HasPending())
        {
            var delay = spellController.ExecuteSpells();
            LeanTween.delayedCall(delay, () =>
            {
                UpdateBoard();
            });
        }
        else
        {
            grid.HitComplete();
            UpdateUI();

            // While effects are running the check is skipped; the EFFECTS_COMPLETE handler in
            // OnEvent calls UpdateBoard again afterwards.
            if (!effectController.IsInProgress())
            {
                checkGameOver();
            }
        }
    }

    public void UpdateUI()
    {
        UICom.NotifyUI(GameEvent.GAME_STATUS_UPDATE, new Dictionary<string, object> {
            { "score", scoreController.GetScore() },
            { "move",  moveCounter.GetMoveCount() },
            { "stars", starController.GetStars() },
            { "goals", goalController.GetSummary() },
        });
    }

    private void checkGameOver()
    {
        if (state == GameState.Over)
        {
            return;
        }

        // Goals are checked first, so completing them on the last move counts as a win and not as
        // running out of moves.
        if (goalController.IsComplete())
        {
            GameOver(true, GameOverReason.None);
            return;
        }

        // An empty tray is refilled with three pieces before checking for a possible move, so an
        // empty tray alone never ends the game.
        if (pieceTray.GetPieceCount() == 0)
        {
            pieceTray.NewBatch(3);
        }

        var hasMovesLeft = moveCounter.HasMovesLeft();
        var hasPossibleMove = pieceTray.HasAvailableMove(grid);

        if (!hasMovesLeft || !hasPossibleMove)
        {
            // the game is not really over. We can still use second wind?
            if (secondWindController.IsAvailable())
            {
                UICom.NotifyUI(GameEvent.GAME_SECONDWIND, new Dictionary<string, object> {
                    {"type", secondWindController.GetSecondWindType()}
                });
                DisableControls();
                return;
            }

            var reason = GameOverReason.None;
            if (!hasMovesLeft)
            {
                reason = GameOverReason.NoMovesLeft;
            }
            // When both conditions fail, NoValidMove is reported because it is assigned last.
            if (!hasPossibleMove)
            {
                reason = GameOverReason.NoValidMove;
            }

            GameOver(false, reason);
        }
    }

    private void clearDistances()
    {
        grid.ClearDistances();
    }


    public void OnSecondWindSelect(bool use)
    {
        if (use)
        {
            Locator.GetAnalytics().TrackEvent(AnalyticEvent.USE_SECONDWIND, new Dictionary<string, string> {
                {"level", levelId.ToString()}
            });
        }

        // EnableControls adds a controller only while the state is InProgress and none exists, so
        // calling it again is harmless.
        EnableControls();
        secondWindController.ChooseSecondWind(use);
    }

    public void DisableControls()
    {
        if (controller != null)
        {
            // Any held piece is dropped before the controller is destroyed, so it is not left
            // mid-drag.
            controller.DropPieceIfHolding();
            Destroy(controller);

            controller = null;
        }
    }

    public void EnableControls()
    {
        if (state == GameState.InProgress && controller == null)
        {
            controller = gameObject.AddComponent<Controller>();
            controller.Init(this);
        }
    }

    private void initComponents(LevelData levelData)
    {
        // The bus is created first because several controllers subscribe to it in their
        // constructors.
        messageBus = new MessageBus();
        scoreController = new ScoreController(messageBus);
        goalController = new GoalController(levelData.goal.modes, messageBus);
        starController = new StarController(levelData.goal.stars, messageBus);
        moveCounter = new MoveCounter(levelData.move);
        effectController = new EffectController(this, messageBus);
        cascadeController = new CascadeController(this, messageBus);
        secondWindController = new SecondWindController(this, levelData.secondWind);
        boosterController = new BoosterController(this, levelData.boosts);
        achievementsController = new AchievementsController(messageBus);
        leaderboardController = new LeaderboardController(messageBus);

        grid = Grid.NewGrid(levelData.baseData, levelData.initialBlocks, this, transform);
        // The tray sits below the grid at 1.5 times the margin; a margin of 4 puts it at y = -6.
        // This is why the grid must exist first.
        pieceTray = PieceTray.NewPieceTray(levelData.pieceMap, levelData.pieceWeights, levelData.pieceSequence, this, transform, new Vector3(0, -grid.GetMaxMargin() * 3 / 2, 0));

        spellController = gameObject.AddComponent<SpellController>();
        spellController.Init(grid.GetGridBlocks(), this);

        // In booster selection the controls stay off until OnBoosterSelect starts the game.
        if (boosterController.IsAvailable())
        {
            state = GameState.BoosterSelect;
            Debug.Log("NotifyUI : " + GameEvent.GAME_BOOSTER);
            UICom.NotifyUI(GameEvent.GAME_BOOSTER, new Dictionary<string, object> {
                {"available", boosterController.GetBoosterTypes()}
            });
            DisableControls();
        }
        else
        {
            startGame();
        }
        messageBus.Subscribe(MessageBus.Topic.EFFECTS_COMPLETE, this);
    }

    public void OnEvent(MessageBus.Event anEvent)
    {
        if (anEvent.topic == MessageBus.Topic.EFFECTS_COMPLETE)
        {
            UpdateBoard();
        }
    }

    private void startGame()
    {
        state = GameState.InProgress;
        // The start time is later used to compute the game's duration in the game-over report.
        gameStart = Util.GetTime();
        EnableControls();

        UICom.NotifyUI(GameEvent.GAMESTART, null);
        Locator.GetAnalytics().TrackCustomEvent(AnalyticEvent.LEVEL_START, levelId.ToString(), null);	//AF1
		Locator.GetUpsight().TrackEvent("player", "level_progression", string.Empty, "start", string.Empty, null);
    }

    void OnApplicationQuit()
    {
        // Quitting during play clears the left-in-game flag and costs a life, except on level 1.
        if (state == GameState.InProgress)
        {
            Locator.GetDB().SetBool(LEFT_IN_GAME_FLAG, false);

            // Spend a life, Class gets called before level load.
            if (levelId != 1){
                Locator.GetLife().SpendLife();
			}
        }
    }

    public bool HasBomb(){
		return grid.HasBomb();
	}

    public void GameOver(bool didWin, GameOverReason reason)
    {
        // Setting the state to Over stops later checkGameOver calls and EnableControls from
        // acting.
        clearDistances();
        lastMovesLeft = moveCounter.GetMoveCount();
        state = GameState.Over;

        if (didWin)
        {
            Locator.GetAudio().SetScene(com.brataren.audio.Scene.MAP);
            UICom.NotifyUI(GameEvent.POP_MESSAGE, new Dictionary<string, object> {
                {"message", CharacterTalk.GAME_WON}
            });
        }
        else if (reason != GameOverReason.UserLeft)
        {
            Locator.GetAudio().SetScene(com.brataren.audio.Scene.LOSE);
            UICom.NotifyUI(GameEvent.POP_MESSAGE, new Dictionary<string, object> {
                {"message", CharacterTalk.GAME_LOST}
            });
        }
        

        new BonusController(this, didWin, () => {
            Locator.GetDB().SetBool(LEFT_IN_GAME_FLAG, false);

            // Once more in the success/fail case the class is already gone!
            if (didWin == false && levelId != 1){
                Locator.GetLife().SpendLife();
			}
			
			// The current level is read before SetProgress below, so if levelId still equals it
			// the result is reported as a first attempt and otherwise as a replay.
			int currLevel = Locator.GetLevelProgress().GetCurrentLevel();

            Dictionary<string, string> eventData = new Dictionary<string, string> {
                { "movesLeft", lastMovesLeft.ToString() },
                { "score", scoreController.GetScore().ToString() },
                { "goals", MiniJSON.Json.Serialize(goalController.GetSummary())},
                { "star", starController.GetStars().ToString() },
                { "reason", reason.ToString() },
                { "duration", (Util.GetTime() - gameStart).ToString() },
            };

			if (didWin && levelId == currLevel) {
				Locator.GetAnalytics().TrackCustomEvent(AnalyticEvent.LEVEL_SUCCESS, levelId.ToString(), eventData); //Funnel A: success event
				Locator.GetUpsight().TrackEvent("player", "level_progression", string.Empty, "success", string.Empty, eventData);
			} else if (didWin == false && levelId == currLevel) {
				Locator.GetAnalytics().TrackCustomEvent(AnalyticEvent.LEVEL_FAILED, levelId.ToString(), eventData); //Funnel A: fail event
				Locator.GetUpsight().TrackEvent("player", "level_progression", string.Empty, "fail", string.Empty, eventData);
			}  else if (didWin) {
				Locator.GetAnalytics().TrackCustomEvent(AnalyticEvent.LEVEL_REPLAY_SUCCESS, levelId.ToString(), eventData); //Funnel A: replay_success event
				Locator.GetUpsight().TrackEvent("player", "level_progression", string.Empty, "replay_success", string.Empty, eventData);
			} else if (didWin == false) {
				Locator.GetAnalytics().TrackCustomEvent(AnalyticEvent.LEVEL_REPLAY_FAILED, levelId.ToString(), eventData); //Funnel A: replay_fail event
				Locator.GetUpsight().TrackEvent("player", "level_progression", string.Empty, "replay_fail", string.Empty, eventData);
			}
			
            if (didWin)
            {
                Locator.GetLevelProgress().SetProgress(levelId, starController.GetStars(), scoreController.GetScore());	//AF3 - the success event took place before the level unlock, so it is not properly registered in the Locator.GetLevelProgress().GetCurrentLevel()
            }

            // this is what we pass to the UI
            var gameData = new Dictionary<string, object> {
                { "levelId",  levelId},
                { "movesLeft",  moveCounter.GetMoveCount().ToString()},
                { "score",  scoreController.GetScore()},
                { "goals",  goalController.GetSummary()},
                { "star",  starController.GetStars()},
                { "reason",  reason}
            };

            // The UI receives the full result either as a win or as a loss.
            if (didWin)
            {
                UICom.NotifyUI(GameEvent.GAMEWON, gameData);
            }
            else
            {
                UICom.NotifyUI(GameEvent.GAMELOST, gameData);
            }

            leaderboardController.UpdateLeaderboard();
        });
    }

    /// <summary>
    /// Queues a wait effect of the given length on the bus and passes onComplete with the request.
    /// </summary>
    private void requestWait(float amount, System.Action onComplete)
    {
        messageBus.Publish(new MessageBus.Event(MessageBus.Topic.EFFECTS_REQUEST, this, new Dictionary<string, object> {
            {
                "request",
                new EffectRequest(
                    EffectType.WAIT_ON_QUEUE,
                    false,
                    amount,
                    this,
                    null,
                    onComplete
                )
            }
        }));
    }

    public void OnBoosterSelect(bool use, List<BoosterType> picked)
    {
        if (use)
        {
            Locator.GetAnalytics().TrackEvent(AnalyticEvent.USE_BOOSTER, new Dictionary<string, string> {
                {"booster", MiniJSON.Json.Serialize(picked)},
                {"level", levelId.ToString()}
            });
        }

        var delay = boosterController.ChooseBooster(use, picked);

        // If the player declines boosters, the wait is zero, so the game starts as soon as the
        // queued wait is handled.
        float wait = 0;
        if (use)
        {
            wait = delay;
        }

        requestWait(wait, () =>
        {
            startGame();
        });

    }

    /// <summary>
    /// Without immediate, the spell waits in the spell controller until the next UpdateBoard runs
    /// it.
    /// </summary>
    public void PlaceSpell(SpellType type, int x, int y, bool immediate = false)
    {
        spellController.PlaceSpell(type, x, y);

        if (immediate)
        {
            UpdateBoard();
        }
    }

    public void Destroy()
    {
        Blocks.SpriteDict.SpriteDictionary.Destroy();
        // Marking the game as over keeps a later OnApplicationQuit from treating it as in progress
        // and spending a life.
        state = GameState.Over;
        if (grid != null)
        {
            grid.Destroy();
        }
        Destroy(this.gameObject);

        Resources.UnloadUnusedAssets();
    }
}
