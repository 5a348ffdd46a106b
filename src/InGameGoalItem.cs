/*
 * Displays one collect goal as an icon with a count such as "3/10", switching between a normal and
 * a highlighted sprite pair. SetGoal picks the sprites by type, and UpdateGoal pulses the
 * highlighted image whenever the count changes, writing the new text at the peak of the pulse.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UIExtensions;

public class InGameGoalItem : MonoBehaviour 
{
	public Sprite AppleSprite;
	public Sprite AppleLightSprite;

	public Sprite BerrySprite;
	public Sprite BerryLightSprite;

	public Sprite DurableSprite;
	public Sprite DurableLightSprite;

	public Text itemText;
	public Image normalImage;
	public Image lightImage;
	public string itemType;
	int goalCount;

	void Start () 
	{
		lightImage.SetAlpha(0);
		normalImage.SetAlpha(1);
	}

	public void SetGoalText(int currentGoalCount, int targetGoalCount)
	{
		itemText.text = currentGoalCount + "/" + targetGoalCount;
	}

	public void UpdateGoal(int currentGoalCount, int targetGoalCount)
	{
		// goalCount starts at 0, so an update to 0 triggers nothing; only a changed count
		// animates.
		if(goalCount != currentGoalCount)
		{
			goalCount = currentGoalCount;
			UpdateAnimation(currentGoalCount,targetGoalCount);
		}
	}

	void UpdateAnimation(int currentGoalCount, int targetGoalCount)
	{
		// Cancelling also drops the earlier pulse's completion callbacks, so a fast run of updates
		// shows only the latest count.
		LeanTween.cancel(lightImage.gameObject);
		
		lightImage.SetAlpha(1);
		normalImage.SetAlpha(0);

		LeanTween.scale(lightImage.gameObject, Vector3.one * 1.2f, 0.24f).setEase(LeanTweenType.easeOutBack).setOnComplete(() => 
		{
			SetGoalText(currentGoalCount,targetGoalCount);
			LeanTween.cancel(lightImage.gameObject);
			LeanTween.scale(lightImage.gameObject, Vector3.one, 0.18f).setEase(LeanTweenType.easeOutBack).setOnComplete(() => 
			{
				lightImage.SetAlpha(0);
				normalImage.SetAlpha(1);
			});
		});
	}

	public void SetGoal(string type)
	{
		itemType = type;
		var image = this.GetComponentInChildren<Image>();
		switch(type)
		{
          case "carrot":
				normalImage.sprite = BerrySprite;
				lightImage.sprite = BerryLightSprite;
				break;
		  case "apple":
				normalImage.sprite = AppleSprite;
				lightImage.sprite = AppleLightSprite;
				break;
		  case "durable":
				normalImage.sprite = DurableSprite;
				lightImage.sprite = DurableLightSprite;
				break;
		  default:
				// Only "carrot", "apple" and "durable" are accepted; "carrot" shows the berry
				// sprites.
				throw new NotImplementedException("No Sprite for goal type : " + type);
		}

		normalImage.SetNativeSize();
		lightImage.SetNativeSize();
	}
}
