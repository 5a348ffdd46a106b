/*
 * Shows a speech bubble sized to its text, which pops in and then shrinks away and detaches from
 * its parent. Set the text with SetText before StartAnimation, because the bubble width comes from
 * the text's preferred width. Clear also destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSpeech : MonoBehaviour
{
    public Text textField;
    public RectTransform bubble;

    public void StartAnimation()
    {
        // 80 units of padding are added around the text; for example, text 200 wide gives a
        // 280-wide bubble.
        bubble.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textField.preferredWidth + 80);
        transform.localScale = Vector3.zero;

        LeanTween.scale(gameObject, Vector3.one, 0.33f).setOnComplete(() => { }).setEase(LeanTweenType.easeOutBack);
        // The shrink starts 0.8 s in, after the 0.33 s grow has already ended, so the two scale
        // tweens do not overlap.
        LeanTween.scale(gameObject, Vector3.zero, 0.28f).setDelay(0.8f).setEase(LeanTweenType.easeInBack).setOnComplete(OnTweenEnd);
    }

    public void SetText(string value)
    {
        textField.text = value;
    }

    void OnTweenEnd()
    {
        Reset();
    }

    public void Reset()
    {
        if (gameObject != null)
        {
            LeanTween.cancel(gameObject);
            transform.SetParent(null);
        }
    }

    public void Clear()
    {
        if(gameObject != null){
            LeanTween.cancel(gameObject);
            transform.SetParent(null);
            Destroy(gameObject);
        }
    }
}
