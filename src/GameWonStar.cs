/*
 * Animates one result-screen star in two stages. Init hides both the star frame and its full fill
 * at zero scale and makes the frame image transparent. Open restores the frame's alpha and pops it
 * to 1.2 and back. Fill plays a sound chosen by sequenceId and pops the fill to 1.6 and back to
 * its stored scale. Init must run first because it caches the scales the later steps return to.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameWonStar : MonoBehaviour {

	private Image StarBackImage;

	public GameObject StarFullGO;
	public bool isWon;
	public int sequenceId;

	Vector3 scaleCache;
	Vector3 fullScaleCache;
	Image emptyImage;

	public void Init()
	{
		fullScaleCache = StarFullGO.transform.localScale;
		StarFullGO.transform.localScale = Vector3.zero;
		scaleCache = transform.localScale;
		transform.localScale = Vector3.zero;
		emptyImage = GetComponent<Image>();
		Color color = emptyImage.color;

		color.a = 0;
		emptyImage.color = color;

	}
	public void Fill(float delay = 0)
	{
		LeanTween.delayedCall (delay, () => {
			// sequenceId values 0, 1 and 2 each pick a sound; any other value plays none, while
			// the scale pop below still runs.
			if(sequenceId == 0)
			{
				Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_VICTORY_STAR1);
			}
			else if(sequenceId == 1)
			{
				Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_VICTORY_STAR2);
			}
			else if(sequenceId == 2)
			{
				Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_VICTORY_STAR3);
			}	
		});
		LeanTween.scale (StarFullGO, new Vector3 (1.6f, 1.6f, 0f), 0.28f).setEase (LeanTweenType.easeOutBack).setDelay (delay).setOnComplete (() => {
			
			LeanTween.scale (StarFullGO, fullScaleCache, 0.28f).setEase (LeanTweenType.easeOutBack);

		});
	}

	public void Open(float delay = 0)
	{
		Color color = emptyImage.color;
		color.a = 1;
		emptyImage.color = color;


		LeanTween.scale (gameObject, new Vector3 (1.2f, 1.2f, 1.2f), 0.18f).setDelay(delay).setEase (LeanTweenType.easeOutBack).setOnComplete (() => {
			LeanTween.scale (gameObject, scaleCache, 0.18f).setEase (LeanTweenType.easeOutBack);
		});
	}

	public void OnDestroy()
	{
		LeanTween.cancel (StarFullGO);
		LeanTween.cancel (gameObject);
	}

	public void Empty(float delay)
	{
		
	}

	public void EmptyFast()
	{
		transform.localScale = scaleCache;
		StarFullGO.transform.localScale = new Vector3 (0, 0, 0);
		Color color = emptyImage.color;
		color.a = 0;
		emptyImage.color = color;
	}



}
