/*
 * Shows the moves left as a two-digit number and scales the counter with LeanTween, looping a
 * squash while picked and springing back to normal size on release.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InGameMoves : MonoBehaviour
{
	public Text numberTextField;
	int current;
	Vector2 scaleVector = new Vector2(0.92f, 1.16f);
	
	void Start ()
	{
		
	}
	
	public void Reset()
	{
		current = 0;
	}

	public void UpdateMove(int value)
    {
        // D2 pads to at least two digits: 7 shows "07", while 123 shows "123".
        numberTextField.text = value.ToString("D2");
        current = value;
    }

	void TickAnimation()
	{
		scaleVector.x = UnityEngine.Random.Range(0.7f, 0.9f);
		scaleVector.y = UnityEngine.Random.Range(1.1f, 1.3f);
		LeanTween.cancel(gameObject);
		LeanTween.scale(gameObject, scaleVector, 0.28f).setEase(LeanTweenType.easeOutBack);
		LeanTween.scale(gameObject, Vector2.one, 0.4f).setDelay(0.28f).setEase(LeanTweenType.easeOutBack);
	}

	public void PickAnimation()
    {
        LeanTween.cancel(this.gameObject);
		// Ping-pongs until cancelled, which ReleaseAnimation does before scaling back to one.
		LeanTween.scale(this.gameObject, scaleVector, 0.38f).setEase(LeanTweenType.easeOutBack).setLoopPingPong();
    }

    public void ReleaseAnimation()
    {
        LeanTween.cancel(this.gameObject);
		LeanTween.scale(this.gameObject, Vector2.one , 0.28f).setEase(LeanTweenType.easeOutElastic);
    }
}
