/*
 * Sets this object's Image to the sprite for a level theme and, on Start, sizes and rebuilds the
 * shadow sprite. An unlisted theme throws instead of falling back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InGameTable : MonoBehaviour 
{
	public Sprite zone01Sprite;
	public Sprite zone02Sprite;
	public Sprite zone03Sprite;
	public Sprite zone04Sprite;
	public Sprite zone05Sprite;
	public Sprite zone06Sprite;

	public RectTransform	shadowRectTransform;
	public Image			shadowImage;
	public Texture2D		shadowTexture2D;

	void Start ()
	{
		// Shadow height follows canvas height: a canvas 960 high gives 960 * 0.2 / 480 = 0.4.
		this.shadowRectTransform.localScale = new Vector2(this.shadowRectTransform.localScale.x, (UIConstant.CanvasHeight * 0.2f) / 480f);
		// The new sprite cuts shadowTexture2D at the old sprite's rect moved 2 pixels left and
		// made 8 pixels narrower, pivoted at its centre.
		var sprite = this.shadowImage.sprite;
		//fix issue for tiling sprite 2 pixels
		shadowImage.sprite = Sprite.Create(shadowTexture2D, new Rect(sprite.rect.left - 2, sprite.rect.top, sprite.rect.width - 8, sprite.rect.height), Vector2.one * 0.5f);
	}

	public void SetTheme(LevelTheme theme)
	{
		Sprite sprite;

		switch (theme) 
		{
		case LevelTheme.Zone_1:
			sprite = zone01Sprite;
			break;
		case LevelTheme.Zone_2:
			sprite = zone02Sprite;
			break;
		case LevelTheme.Zone_3:
			sprite = zone03Sprite;
			break;
		case LevelTheme.Zone_4:
			sprite = zone04Sprite;
			break;
		case LevelTheme.Zone_5:
			sprite = zone05Sprite;
			break;
		case LevelTheme.Zone_6:
			sprite = zone06Sprite;
			break;
		default:
			throw new Exception("Dont have sprite for level theme : " + theme);
		}
		
		this.GetComponent<Image>().sprite = sprite;
	}

	void Update ()
	{
	}
}
