/*
 * Counts the displayed score up to each new value with a LeanTween value tween, widening the
 * background to fit the text and keeping the star icon near its right edge. During a count the
 * star shows its lit image and a tick sound plays roughly every 25 points; when the count ends the
 * background is fitted again once layout has caught up. A score of 0 resets everything at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UIExtensions;

public class InGameScore : MonoBehaviour 
{
	public const float scoreWidthDiff = 67f;
	public const float starDiffFromRight = -26f;

	public Text scoreText;
	public RectTransform scoreTextBackground;

	public RectTransform scoreStarTransform;
	public Image starNormalImage;
	public Image starLightImage;     
	private RectTransform scoreTextTransform;

	int currentScore;

    static Vector2 scoreUpdateScale = new Vector2(1.4f, 1.2f);
    static Vector2 scoreUpdateScale2 = new Vector2(1.2f, 1.1f);

	private float cumulativeScore;

	RectTransform GetScoreTextTransform()
	{
		if (scoreTextTransform != null) return scoreTextTransform;
		scoreTextTransform = scoreText.GetComponent<RectTransform>();
		return scoreTextTransform;
	}

	public void UpdateScore(int score)
	{
		if(score == 0)
		{
            LeanTween.cancel(scoreText.gameObject);
            currentScore = 0;
			cumulativeScore = 0f;
            scoreText.text = "0";
			starNormalImage.enabled = true;
			starLightImage.enabled = false;
			SetBackgroundWidth (scoreText.preferredWidth + scoreWidthDiff);
			return;
		}

        if(score == currentScore)
		{
			return;
		}
		starNormalImage.enabled = false;
		starLightImage.enabled = true;
		UpdateScoreTextfield(score);
	}

    public int GetCurrentScore()
	{
		return currentScore;
	}

	public void SetCurrentScore(int value)
	{
		currentScore = value;
	}

	void HeartBeatScore()
    {
        LeanTween.scale(scoreText.gameObject, scoreUpdateScale, 0.22f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
        {
            LeanTween.scale(scoreText.gameObject, scoreUpdateScale2, 0.22f).setEase(LeanTweenType.easeOutBack).setOnComplete(HeartBeatScore);
        });
    }

    void UpdateScoreTextfield(int score)
    {
		
        // The count starts from the number on screen, so a count interrupted by a new score
        // resumes from where the text stopped instead of jumping.
        this.currentScore = int.Parse(scoreText.text);
		
        LeanTween.cancel(scoreText.gameObject);
		float maxWidth  = GetScoreTextTransform().GetWidth() + scoreWidthDiff;
		// maxWidth starts at the larger of text width plus 67 and the current background width, so
		// while counting the background only grows.
		maxWidth = maxWidth > scoreTextBackground.GetWidth() ? maxWidth : scoreTextBackground.GetWidth();
		float current = currentScore;
		LeanTween.value(scoreText.gameObject, 
		 (float value) => {
			// cumulativeScore adds the points counted since the previous update; for example
			// values 0, 10, 20, 30 reach 30, which is over 25, so the sound plays and the total
			// resets to 0, dropping the extra 5.
			cumulativeScore += value - current;
			current = value;
			scoreText.text = Mathf.Floor(value).ToString();

			var newWidth = GetScoreTextTransform().GetWidth() + scoreWidthDiff;

			if(newWidth > maxWidth)
            {
				maxWidth = newWidth;
				
                LeanTween.cancel(scoreTextBackground.gameObject);
                LeanTween.value(scoreTextBackground.gameObject, SetBackgroundWidth, scoreTextBackground.GetWidth(), maxWidth, 0.2f).setEase(LeanTweenType.easeOutSine);
            }

            if (cumulativeScore > 25f)
            {
				cumulativeScore = 0f;
                Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_WIN_COUNTDOWN);
            }
		}, currentScore, score, 0.8f).setOnComplete(
			() => 
			{
               	this.currentScore = score;
				LeanTween.cancel(scoreText.gameObject);

				starNormalImage.enabled = true;
				starLightImage.enabled = false;

				// StartCoroutine fails on an inactive object; waiting for the end of the frame
				// lets the text width reflect the final number, and the background may then shrink
				// to it.
				if (this.gameObject.activeInHierarchy)
					StartCoroutine(StarPositionOnEndOfFrame());
			}
			
		);
    }
		
	IEnumerator StarPositionOnEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		LeanTween.cancel(scoreTextBackground.gameObject);
		var currentWidth  = GetScoreTextTransform().GetWidth() + scoreWidthDiff;
        SetBackgroundWidth(currentWidth);
	}

	void SetBackgroundWidth(float value)
	{
		scoreTextBackground.SetWidth(value);
        // The star sits 26 units left of the background's width: a width of 120 puts it at 94.
        scoreStarTransform.anchoredPosition = new Vector3(value + starDiffFromRight, scoreStarTransform.anchoredPosition.y);
	}

	public void Reset()
	{
		UpdateScore(0);
	}
}
