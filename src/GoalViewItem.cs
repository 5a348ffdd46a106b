/*
 * Displays one level goal as an icon and a localized count line, with a bar behind them that grows
 * in. SetGoal picks the sprite and text from the goal type, saves the bar's full width, then
 * collapses everything. AnimateIn comes after it: it widens the bar back to that width, then
 * scales up the icon, then fades in the text. SetDone adds a success or fail mark, and Clear stops
 * the bar and icon tweens.
 */
using UIExtensions;
using UnityEngine;
using UnityEngine.UI;

public class GoalViewItem : MonoBehaviour
{
    public Sprite AppleSprite;
    public Sprite CarrotSprite;
    public Sprite DurableSprite;
    public Sprite ScoreSprite;
    public Sprite SuccessSprite;
    public Sprite FailSprite;

    public Text NumberTextField;
    public Image checkImage;
    public RectTransform back;
    public RectTransform imageTransform;
    private float backWidth;

    /// <summary>
    /// type must be "carrot", "apple", "durable" or "target"; anything else throws. For the three
    /// item types, value must parse as an integer or int.Parse throws.
    /// </summary>
    public void SetGoal(string value, string type)
    {
        Image image = imageTransform.GetComponent<Image>();

        Localization localization = Locator.GetLocalization();

        switch (type)
        {
            case "carrot":
                image.sprite = CarrotSprite;
                image.SetNativeSize();
                // The count and a singular or plural noun fill the collect template; for example,
                // a value of 1 picks the singular key and 5 the plural one.
                NumberTextField.text =
                    localization.GetString(Dict.UI_GOAL_COLLECT_ITEM,
                        value,
                        PluralCheck(int.Parse(value), localization, Dict.UI_GOAL_CARROT, Dict.UI_GOAL_CARROTS));
                break;
            case "apple":
                image.sprite = AppleSprite;
                image.SetNativeSize();
                NumberTextField.text = localization.GetString(Dict.UI_GOAL_COLLECT_ITEM,
                    value,
                    PluralCheck(int.Parse(value), localization, Dict.UI_GOAL_APPLE, Dict.UI_GOAL_APPLES));
                break;
            case "durable":
                image.sprite = DurableSprite;
                image.SetNativeSize();
                NumberTextField.text = localization.GetString(Dict.UI_GOAL_BREAK_DURABLE,
                    value,
                    PluralCheck(int.Parse(value), localization, Dict.UI_GOAL_STONE, Dict.UI_GOAL_STONES));
                break;
            case "target":
                image.sprite = ScoreSprite;
                image.SetNativeSize();
                // Score goals use no noun, so value is passed alone and never parsed.
                NumberTextField.text = localization.GetString(Dict.UI_GOAL_SCORE_POINT, value);
                break;

            default:
                throw new System.NotImplementedException("No Sprite for goal type : " + type);
        }

        // The layout width is saved before the bar is zeroed, so AnimateIn has a size to grow back
        // to.
        backWidth = back.GetWidth();

        back.SetWidth(0);
        imageTransform.localScale = Vector3.zero;
        NumberTextField.gameObject.SetActive(false);

        // The text is made fully transparent as well as hidden, so ShowText's fade starts from
        // alpha zero.
        Color c = NumberTextField.color;
        c.a = 0f;
        NumberTextField.color = c;
        checkImage.gameObject.SetActive(false);
    }

    string PluralCheck(int value, Localization locale, Dict single, Dict plural)
    {
        string finalText;

        // Only values above 1 take the plural key; 0, 1 and negative counts use the singular.
        if (value > 1)
            finalText = locale.GetString(plural);
        else
            finalText = locale.GetString(single);

        return finalText;
    }


    public void AnimateIn(float delay = 0)
    {
        // Tweens from the current width, zero after SetGoal, to the saved width over 0.28 s, and
        // applies the width on every update.
        LeanTween.value(back.gameObject, back.GetWidth(), backWidth, 0.28f)
            .setDelay(delay)
            .setEase(LeanTweenType.easeOutBack)
            .setOnUpdate((float value) => { back.SetWidth(value); });

        LeanTween.scale(imageTransform.gameObject, Vector3.one, 0.22f)
            .setEase(LeanTweenType.easeOutBack)
            .setDelay(delay + 0.28f)
            .setOnComplete(ShowText);
    }

    void ShowText()
    {
        LeanTween.textAlpha(NumberTextField.GetComponent<RectTransform>(), 1, 0.12f);
        NumberTextField.gameObject.SetActive(true);
    }


    public void SetDone(bool value)
    {
        checkImage.gameObject.SetActive(true);

        if (value)
        {
            checkImage.sprite = SuccessSprite;
        }
        else
        {
            checkImage.sprite = FailSprite;
        }

        // Resizes the mark to match the sprite just chosen.
        checkImage.SetNativeSize();
    }

    public void Clear()
    {
        // Only the bar and icon tweens are cancelled; a text fade that is already running is left
        // to finish.
        LeanTween.cancel(back.gameObject);
        LeanTween.cancel(imageTransform.gameObject);
    }
}
