/*
 * Builds and animates a goal panel. SetGoal instantiates one item for each key/value pair in every
 * mode's data, parents each item under GoalContainer, then hides the panel at zero scale.
 * AnimateIn and Open later restore the scale that SetGoal cached, so SetGoal must run first. Clear
 * cancels the panel's tweens and destroys the items.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoalView : MonoBehaviour {

    public RectTransform GoalContainer;
    public List<GoalViewItem> items;

    /// <summary>
    /// Panel scale captured in SetGoal just before it is zeroed; AnimateIn and Open scale back to
    /// this value.
    /// </summary>
    Vector3 scaleCache;

    public void SetGoal(List<Goals.Mode> modes)
    {
        items = new List<GoalViewItem>();

        foreach (Goals.Mode mode in modes)
        {
            foreach (KeyValuePair<string, object> dic in mode.data)
            {
                GameObject go = Instantiate(Resources.Load("UI/PopUp/HD/GoalViewItem"), default(Vector3), Quaternion.identity) as GameObject;
                GoalViewItem goalViewItem = go.GetComponent<GoalViewItem>();
                goalViewItem.SetGoal(dic.Value.ToString(), dic.Key);
                // Parenting keeps the world position, which can carry over a mismatched scale, so
                // local scale is reset to one right after.
                go.transform.SetParent(GoalContainer, true);
                go.transform.localScale = Vector3.one;

                items.Add(goalViewItem);
            }
        }

        scaleCache = transform.localScale;
        transform.localScale = Vector3.zero;
    }

    public void AnimateIn() {

        transform.localScale = Vector3.zero;

        LeanTween.scale(gameObject, scaleCache, 0.38f).setEase(LeanTweenType.easeOutBack);

        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_BUTTON_APPEAR);

        // Items pop in staggered: the first three get delays of 0.1, 0.16 and 0.22 seconds.
        float delay = 0.1f;
        foreach (GoalViewItem item in items) {
            item.AnimateIn(delay);
            delay+=0.06f;
        }
    }

    public void Open() {
        transform.localScale = scaleCache;
    }

    public void Clear ()
    {
        LeanTween.cancel(gameObject);

        foreach (GoalViewItem item in items) {
            item.Clear();
            item.transform.SetParent(null);
            Destroy(item.gameObject);
        }

        items.Clear();
    }
}
