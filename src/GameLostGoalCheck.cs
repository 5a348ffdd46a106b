/*
 * Shows a success or fail sprite on this object's Image and resizes the image to that sprite's
 * native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLostGoalCheck: MonoBehaviour
{

	public Sprite FailSprite;
	public Sprite SucessSprite;

	public void SetDone( bool value )
	{
		Image component = base.GetComponent<Image>();
		if( value )
		{
			component.sprite = this.SucessSprite;
		}
		else
		{
			component.sprite = this.FailSprite;
		}
		component.SetNativeSize();
	}
}
