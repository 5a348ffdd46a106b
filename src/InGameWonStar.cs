/*
 * Animates one result star: Fill grows the full-star image, flashes a shine and punches the whole
 * star, all after the same delay, and plays the sound matching sequenceId once. Empty shrinks the
 * fill with a tween, while EmptyFast cancels the fill and shine tweens, snaps both to zero and
 * re-arms the sound.
 */
using UnityEngine;

public class InGameWonStar : MonoBehaviour 
{
	public bool isWon;
    public int sequenceId = 0;

    public GameObject starFullGO;
    public GameObject shine;

    bool sfxTriggered = false;

    bool isFull;

    public void Init()
    {
		starFullGO.transform.localScale = Vector3.zero;
		shine.transform.localScale = Vector3.zero;

		isFull = false;
    }

	public void Fill(float delay = 0)
	{
		// isFull turns repeated Fill calls into no-ops until Empty or EmptyFast clears it.
		if (isFull)
			return;

		isFull = true;

		// Moving to the last sibling draws this star over its neighbours while it scales up to
		// 1.6.
		this.transform.SetAsLastSibling();

		LeanTween.scale(starFullGO, Vector3.one, 0.28f).setDelay(delay).setEase(LeanTweenType.easeOutBack).setOnComplete(
			() => 
			{
				// The sound plays once per fill; EmptyFast clears sfxTriggered.
				if(!sfxTriggered)
				{
					sfxTriggered = true;
					if(sequenceId == 0)
					{
                        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_STAR1);
					}
	                else if(sequenceId == 1)
					{
                        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_STAR2);
					}
	                else if(sequenceId == 2)
					{
                        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_STAR3);
					}
			    }
			});

        LeanTween.cancel(this.shine);
        LeanTween.scale(this.shine, Vector3.one, 0.36f).setDelay(delay).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
        {
            LeanTween.cancel(this.shine);
            LeanTween.scale(this.shine, Vector3.zero, 0.2f).setDelay(0.1f);
        });

        LeanTween.scale(this.gameObject, Vector3.one * 1.6f, 0.3f).setDelay(delay).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
        {
            LeanTween.scale(this.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
        });
	}
	
	public void Empty()
	{
		// sfxTriggered stays set here, so a star refilled after Empty plays no sound.
		isFull = false;
		LeanTween.scale(starFullGO, Vector3.zero, 0.28f).setEase(LeanTweenType.easeInBack);
	}

	public void EmptyFast()
	{
        isFull = false;
        sfxTriggered = false;
        LeanTween.cancel(starFullGO);
        LeanTween.cancel(shine);
        starFullGO.transform.localScale = Vector3.zero;
        shine.transform.localScale = Vector3.zero;
	}
}
