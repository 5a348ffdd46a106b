/*
 * Shows a target score in a label and passes a done flag to the child check mark named
 * "GoalStateCheck". The call is skipped when that child is absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetScore : MonoBehaviour
{
    public Text ScoreTextfield;

    public void SetView(string score)
    {
        ScoreTextfield.text = score;
    }

    public void SetDone(bool value)
    {
        Transform checkTransform = transform.Find("GoalStateCheck");
        if (checkTransform != null)
        {
            checkTransform.GetComponent<GameLostGoalCheck>().SetDone(value);
        }
    }
}
