/*
 * Fills one scoreboard row and wires its send-life button. SetView sets the picture, first name,
 * level score and a medal from the row's placement, and hooks the button to onSendLife with the
 * friend's id. Clear unhooks the button and destroys the row.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FriendScoreItem : MonoBehaviour
{
	public enum MedalType {
		None = 0,
		Gold = 1,
		Silver = 2,
		Bronze = 3
	}

	public FriendMedalBoard board;
	public Image friendImage;
	public Text nameText;
	public Text scoreText;
	public Button sendLifeButton;

	public Action<string> onSendLife;

	private IFacebookPerson friendInfo;

	public void SetView (IFacebookPerson friend, int currentLevel, int placement, bool isMe)
	{
		this.friendInfo = friend;

		// This listener is added on every SetView call, so each call stacks another handler.
		sendLifeButton.onClick.AddListener (OnSendLifeClick);

		// The pivot argument is normalized, so (0.5, 0.5) is the picture's centre.
		if (friend.GetPicture () != null) {
			friend.GetPicture ().filterMode = FilterMode.Trilinear;
			var sprite = Sprite.Create (friend.GetPicture (), new Rect (0, 0, friend.GetPicture ().width, friend.GetPicture ().height), new Vector2 (0.5f, 0.5f));
			friendImage.sprite = sprite;
		} else {
			Debug.Log ("No picture");
		}

		nameText.text = friendInfo.GetFirstName ();
		// A friend without a score for this level leaves the score text as it already was.
		if (friendInfo.GetLevelScoreDict().ContainsKey(currentLevel)) {
			scoreText.text = friendInfo.GetLevelScoreDict () [currentLevel].ToString ();
		}

		// Placement is zero-based: 0 gold, 1 silver, 2 bronze, 3 and above no medal.
		if (placement < 3) {
			if (placement == 0) {
				board.SetMedal (MedalType.Gold);
			} 
			if (placement == 1) {
				board.SetMedal (MedalType.Silver);
			} 
			if (placement == 2) {
				board.SetMedal (MedalType.Bronze);
			}
		} else {
			board.SetMedal (MedalType.None);
		} 

		// Only the player's own row hides the button; for other rows it is left as it was.
		if(isMe)
		{
			sendLifeButton.gameObject.SetActive(false);		
		}
	}

	public bool isID (string id)
	{
		return id == friendInfo.GetId ();
	}

	private void OnSendLifeClick ()
	{
		// With no callback set, a click does nothing; otherwise the callback gets this friend's
		// id.
		if (onSendLife != null) {
			onSendLife.Invoke (friendInfo.GetId ());
		}
	}

	public void Clear ()
	{
		sendLifeButton.onClick.RemoveAllListeners ();
		friendInfo = null;
		friendImage.sprite = null;
		transform.SetParent (null);
		Destroy (gameObject);
	}

	private void FriendPictureListener (Texture2D picture)
	{
		Debug.Log ("FriendPictureListener");
		picture.filterMode = FilterMode.Trilinear;

		var sprite = Sprite.Create (picture, new Rect (0, 0, picture.width, picture.height), new Vector2 (0.5f, 0.5f));
		friendImage.sprite = sprite;
	}
}
