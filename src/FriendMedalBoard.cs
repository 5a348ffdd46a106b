/*
 * Sets the sprite of the child named Image to match a medal type, with None mapped to the normal
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FriendMedalBoard : MonoBehaviour
{
	public Sprite BronzeSprite;
	public Sprite GoldSprite;
	public Sprite SilverSprite;
	public Sprite NormalSprite;

	public void SetMedal (FriendScoreItem.MedalType medalType)
	{
		// The child is looked up by name on every call, so the board must have a child called
		// Image.
		Image image = transform.FindChild ("Image").GetComponent<Image> ();
		switch (medalType) {
		case FriendScoreItem.MedalType.None:
			image.sprite = NormalSprite;
			break;
		case FriendScoreItem.MedalType.Gold:
			image.sprite = GoldSprite;
			break;
		case FriendScoreItem.MedalType.Silver:
			image.sprite = SilverSprite;
			break;
		case FriendScoreItem.MedalType.Bronze:
			image.sprite = BronzeSprite;
			break;
		}
	}
}
