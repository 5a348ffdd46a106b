/*
 * Drives a per-level friends scoreboard panel. StartViewForLevel stores the level. If the Facebook
 * manager reports a login, it builds the score items and shows the open panel; otherwise it shows
 * only the connect button. On success, the login callback from OnConnectClick builds the list and
 * opens the panel; on failure, it re-arms the button. Sending a life, from the share button or
 * from a row's callback, unhooks the share button and listens for Facebook request events until a
 * sent, failed or canceled event restores it. Clear releases these listeners and destroys the
 * spawned rows.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using com.brataren.audio;
using UIExtensions;

public class FacebookScoreboard : MonoBehaviour
{
	public UnityEvent onConnect = new UnityEvent ();

	public RectTransform scoreListTransform;
	public Button shareLifeButton;
	public GameObject rewardIcon;
	public Text rewardText;
	public Text spamText;

	public RectTransform background;
	public Vector2 backgroundOpenPosition;

	public Button connectButton;
	public GameObject connectedGO;
	private List<FriendScoreItem> scoreItems;
	private int currentLevel;

	public ScrollRect scrollRect;

	public void StartViewForLevel (int level)
	{
		currentLevel = level;

		if (Locator.GetFacebookManager ().IsLoggedIn ()) {
			BuildScoresList ();
			ShowOpenState ();
		} else {
			ShowClosedState ();
		} 

		// GetPersistentEventCount counts only inspector-assigned listeners, not ones added with
		// AddListener, so this check does not see listeners added by an earlier call.
		if (connectButton.onClick.GetPersistentEventCount () == 0) {
			connectButton.onClick.AddListener (OnConnectClick);
		}

		if (shareLifeButton.onClick.GetPersistentEventCount () == 0) {
			shareLifeButton.onClick.AddListener (OnSendLifeClick);
		}

		rewardText.text = Locator.GetFinance ().GetCost (Item.FACEBOOK_REWARD).ToString ();
		spamText.text = Locator.GetLocalization ().GetString (Dict.UI_BUTTON_FACEBOOK_WONT_SPAM_YOUR_WALL); 

		// The icon is touched only when the flag has been stored, and is shown while that flag is
		// false; with no stored key it keeps its current active state.
		if (Locator.GetDB ().HasKey (UIConstant.IS_REWARDED_FOR_FACEBOOK_KEY)) {
			rewardIcon.SetActive (!Locator.GetDB ().GetBool (UIConstant.IS_REWARDED_FOR_FACEBOOK_KEY));
		} 
	}

	private void OnSendLifeClick ()
	{
		NotifyShareLife (string.Empty);
		Debug.Log ("OnSendLifeClick");
	}

	private void OnSendLifeToPerson (string id)
	{
		NotifyShareLife (id);
	}

	private void NotifyShareLife (string id)
	{
		// An empty id stands for the general share button and is passed on as a null list; any
		// other id becomes a one-element list.
		List<string> ids = id != string.Empty ? new List<string> () { id } : null;

		// Removing the share button's listeners stops a second request from starting while this
		// one is pending; OnFacebookRequestEvent re-adds OnSendLifeClick once the request ends.
		shareLifeButton.onClick.RemoveAllListeners ();
		Locator.GetFacebookManager ().AddFacebookListener (OnFacebookRequestEvent);
		Locator.GetFacebookManager ().SendLifeToFriends (ids);

		PopupController.Instance.OpenLoading ();
	}

	private void OnFirstClick ()
	{
		// Scrolls back to the start only when there are more than four items, for example the
		// player plus four friends; with four or fewer the position is left alone.
		if (scoreItems != null && scoreItems.Count > 4) {
			ChangeScrollRect (0);
		}
	}

	private void OnMeClick ()
	{
		IFacebookPerson me = Locator.GetFacebookManager ().GetMe ();
		// Centering happens only when the player has a score for this level; the first row whose
		// id matches is centred.
		if (me.GetLevelScoreDict().ContainsKey(currentLevel)) {
			foreach (FriendScoreItem item in scoreItems) {
				if (item.isID (me.GetId ())) {
					CenterOnItem (item.GetComponent<RectTransform> ());
					break;
				}
			}
 		}
	}

	private void ChangeScrollRect (float value)
	{
		// Tweens from the current horizontal position to the target over 0.4 seconds, where 0 is
		// the left end of the content and 1 the right end.
		LeanTween.value (gameObject, SetHorizontalScroll, scrollRect.horizontalNormalizedPosition, value, 0.4f)
		         .setEase (LeanTweenType.easeOutSine);
	}

	private void SetHorizontalScroll(float value)
	{
		scrollRect.horizontalNormalizedPosition = value;
	}

	private void OnConnectClick ()
	{
		// Listeners are removed so repeated taps do not start parallel logins; the failure branch
		// adds OnConnectClick back, while on success the open state hides the button.
		connectButton.onClick.RemoveAllListeners ();
		PopupController.Instance.OpenLoading ();
		Locator.GetFacebookManager ().Login (delegate(FacebookEvent facebookEvent) {
			if (facebookEvent == FacebookEvent.LOGIN_SUCCESSFUL) {
				BuildScoresList ();
				AnimateToOpenState ();
				PopupController.Instance.CloseLoading ();
				if (onConnect != null) {
					onConnect.Invoke ();
				}
			} if(facebookEvent == FacebookEvent.LOGIN_FAILED) {
				PopupController.Instance.OpenErrorPopUp (delegate() {
				});
				connectButton.onClick.AddListener (OnConnectClick);
				PopupController.Instance.CloseLoading ();
			}
		});
	}

	private void OnFacebookRequestEvent (FacebookEvent e)
	{
		Debug.Log ("OnFacebookRequestEvent : " + e);
		// Only these three outcomes end a pending send; any other event leaves the loading popup
		// open and the subscription in place.
		if (e == FacebookEvent.REQUEST_SENT_FAILED || e == FacebookEvent.REQUEST_SENT_SUCCESSFUL || e == FacebookEvent.REQUEST_SENT_CANCELED) {
			shareLifeButton.onClick.AddListener (OnSendLifeClick);
			PopupController.Instance.CloseLoading ();
			Locator.GetFacebookManager ().RemoveFacebookListener (OnFacebookRequestEvent);
		}
	}

	private void BuildScoresList ()
	{
		FacebookManager facebookManager = Locator.GetFacebookManager ();
		IFacebookPerson me = facebookManager.GetMe ();
		List<IFacebookPerson> friends = facebookManager.GetFriends ();

		// The order of this sorted list sets each row's placement index, so the first entry gets
		// the gold medal.
		friends = ScoreboardUtils.AddPersonAndGetSortedListForLevel (friends, me, currentLevel);

		scoreItems = new List<FriendScoreItem> ();

		int i = 0;
		float totalWidth = 0;

		foreach (IFacebookPerson f in friends) {
			GameObject item = (GameObject)Instantiate (Resources.Load ("UI/PopUp/HD/FriendScoreItem"), Vector3.zero, Quaternion.identity);

			FriendScoreItem fi = item.GetComponent<FriendScoreItem> ();
			fi.SetView (f, currentLevel, i, f.GetId () == me.GetId ());
			fi.onSendLife = OnSendLifeToPerson;
			// SetParent keeps world position by default, which can change scale, so local scale is
			// reset to one afterwards.
			item.transform.SetParent (scoreListTransform);
			item.GetComponent<RectTransform> ().localScale = Vector3.one;
			totalWidth += item.GetComponent<LayoutElement> ().minWidth;
			scoreItems.Add (fi);

			i++;
		}
			// Runs after building so a long enough list starts scrolled to the left.
			OnFirstClick();
	}

	private void AnimateToOpenState ()
	{
		ShowOpenState ();
	}

	private void ShowOpenState ()
	{
		connectButton.gameObject.SetActive (false);
		connectedGO.SetActive (true);
		background.gameObject.SetActive (true);
	}

	private void ShowClosedState ()
	{
		connectButton.gameObject.SetActive (true);
		connectedGO.SetActive (false);
		background.gameObject.SetActive (false);
	}

	/// <summary>
	/// Undoes every subscription the view made and destroys all spawned rows, so StartViewForLevel
	/// can run again without stale rows or stacked listeners.
	/// </summary>
	public void Clear ()
	{
		Locator.GetFacebookManager ().RemoveFacebookListener (OnFacebookRequestEvent);
		onConnect.RemoveAllListeners ();
		connectButton.onClick.RemoveAllListeners ();
		shareLifeButton.onClick.RemoveAllListeners ();

		if (scoreItems != null) {
			foreach (FriendScoreItem item in scoreItems) {
				item.Clear ();
			}

			scoreItems.Clear ();
			scoreItems = null;
		}
	}

	void OnDestroy()
	{
		onConnect = null;
	}

	/// <summary>
	/// Maps the target's position in content space, offset by a quarter of its size, to a
	/// normalized scroll value, then pulls it back by the viewport-to-content ratio; only x is
	/// applied. Example: content 1000 wide, viewport 400 (half is 200), item at x 400: 400 / (1000
	/// - 200) = 0.5, ratio 200/1000 = 0.2, 0.5 - 0.5 × 0.2 = 0.4.
	/// </summary>
	public void CenterOnItem(RectTransform target)
	{
		var itemSize      = scrollRect.GetComponent<RectTransform>().rect.size * 0.5f;
		var contentSize   = scrollRect.content.rect.size;
		
		var itemPosition  = scrollRect.content.InverseTransformPoint(target.position);
		itemPosition     += new Vector3(target.rect.size.x, target.rect.size.y) * 0.25f;
		
		var normalPos     = new Vector2(Mathf.Clamp01(itemPosition.x / (contentSize.x - itemSize.x)),
		                                1 - Mathf.Clamp01(itemPosition.y / -(contentSize.y - itemSize.y)));
		
		var relativeSize  = new Vector2(itemSize.x / contentSize.x, itemSize.y / contentSize.y);
		
		normalPos.x -= (1 - normalPos.x) * relativeSize.x;
		normalPos.y += normalPos.y * relativeSize.y;
		
		normalPos.x = Mathf.Clamp01(normalPos.x);
		normalPos.y = Mathf.Clamp01(normalPos.y);
		
		ChangeScrollRect (normalPos.x);
	}
}
