/*
 * Drives the in-game level UI, passing score, move, star and goal updates to its child widgets and
 * the character. BuildForLevel resets score and stars and applies the level's theme and character.
 * It then returns the character to a neutral unlocked state and shows the item goal view, the
 * target-score label, or neither. TutorialState and NormalState switch which widgets are visible,
 * and SetInteractable gates input through the canvas group.
 */
using System.Collections.Generic;
using UIExtensions;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class LevelScreen : MonoBehaviour, UIScreenBase
{
    public Button PauseButton;
    public InGameBackground background;
    private CanvasGroup canvasGroup;
    public UICharacter character;
    public InGameGoal goalView;
    public InGameMoves moves;
    public InGameStars stars;
    public InGameScore inGameScore;
    public InGameTable table;
    public GameObject targetScore;
    public Text targetScoreTextField;
    public RectTransform speechContainer;

    public void AddListeners()
    {
    }

    public void RemoveListeners()
    {
    }

    private void Awake()
    {
        // The canvas group is cached here for SetInteractable. Stars and score are prepared before
        // any level is built.
        canvasGroup = GetComponent<CanvasGroup>();
        stars.Init();
        inGameScore.Reset();
    }

    private void Start()
    {
    }

    public void SetInteractable(bool value)
    {
        // Turning off blocksRaycasts as well lets pointer events pass through this group instead
        // of being caught by it.
        canvasGroup.interactable = value;
        canvasGroup.blocksRaycasts = value;
    }

    public void Reset()
    {
        // Each widget is null-checked, so Reset still runs when some references are unassigned or
        // destroyed.
        if (stars != null)
            stars.Reset();
        if (goalView != null)
            goalView.Clear();
        if (inGameScore != null)
            inGameScore.Reset();
        if (background != null)
            background.Reset();
        if (moves != null)
            moves.Reset();
        if (character != null)
        { 
            character.UnlockAnimation();
            character.SetHolding(false);
            character.SetAnimation(UICharacterAnimation.Type.Normal);
        }
    }

    private void OnQuitClick()
    {
        Debug.Log("Notify End");
        UICom.NotifyGame(UIEvent.ENDGAME);
    }

    public void UpdateScore(int score)
    {
        inGameScore.UpdateScore(score);

        if (score == inGameScore.GetCurrentScore() || score == 0)
            return;

        if (!character.IsStressed && character.GetAnimation() != UICharacterAnimation.Type.Laugh)
        {
        }
    }

    public void UpdateMove(int moveLeft)
    {
        moves.UpdateMove(moveLeft);

        // Negative counts still reach the moves widget but are not passed to the character.
        if (moveLeft < 0)
            return;

        character.SetMoveCount(moveLeft);
    }

    public void UpdateStar(int star)
    {
        if (stars != null)
            stars.UpdateStar(star);
    }

    public void UpdateGoal(Dictionary<string, object> goals)
    {
        // Only collect-items goals are forwarded. A missing "type" key, or a value that does not
        // unbox to int, throws here.
        if ((int)goals["type"] == (int)Goals.GoalType.CollectItems)
        {
            goalView.UpdateGoal(goals);
        }
    }

    public void BuildForLevel(LevelData levelData)
    {
        stars.Reset();
        inGameScore.Reset();

        // A move value of -1 marks a level with no move limit, so the counter is hidden.
        if (levelData.move != -1)
            moves.gameObject.SetActive(true);
        else
            moves.gameObject.SetActive(false);

        background.SetTheme(levelData.theme);
        character.SetCharacter(levelData.character);
        table.SetTheme(levelData.theme);
        character.UnlockAnimation();
        character.SetHolding(false);
        character.SetWon(false);
        character.SetLost(false);
        character.SetAnimation(UICharacterAnimation.Type.Normal);

        // Collect-items goals take priority: a level with both collect and score modes shows only
        // the item goal view.
        if (levelData.goal.modes.Exists(x => x.type == Goals.GoalType.CollectItems))
        {
            targetScore.gameObject.SetActive(false);
            Goals.Mode mode = levelData.goal.modes.Find(x => x.type == Goals.GoalType.CollectItems);
            goalView.Build(mode);
        }
        else if (levelData.goal.modes.Exists(x => x.type == Goals.GoalType.Score))
        {
            targetScore.gameObject.SetActive(true);
            Goals.Mode mode = levelData.goal.modes.Find(x => x.type == Goals.GoalType.Score);
            // The score mode's data must contain a "target" entry or the indexer throws.
            targetScoreTextField.text = mode.data["target"].ToString();
        }
        else
        {
            targetScore.gameObject.SetActive(false);
        }
    }

    public void UpdateScoreBar(float percent)
    {
    }


    /// <summary>
    /// Hides everything except the table, which is shown with the first zone's theme.
    /// </summary>
    public void TutorialState()
    {
        table.gameObject.SetActive(true);
        table.SetTheme(LevelTheme.Zone_1);
        stars.gameObject.SetActive(false);
        targetScore.gameObject.SetActive(false);
        goalView.gameObject.SetActive(false);
        inGameScore.gameObject.SetActive(false);
        background.gameObject.SetActive(false);
        moves.gameObject.SetActive(false);
        character.gameObject.SetActive(false);
        PauseButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// targetScore and the table are not touched here; BuildForLevel decides whether targetScore is
    /// shown, based on the goal type.
    /// </summary>
    public void NormalState()
    {        
        stars.gameObject.SetActive(true);
        goalView.gameObject.SetActive(true);
        inGameScore.gameObject.SetActive(true);
        background.gameObject.SetActive(true);
        moves.gameObject.SetActive(true);
        character.gameObject.SetActive(true);
        PauseButton.gameObject.SetActive(true);
    }
}
