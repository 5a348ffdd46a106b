/*
 * Connects the game to Facebook and a Parse backend. It logs the player in and loads the player's
 * own profile and the friends who have the game installed. It also keeps the four kinds of app
 * request (ask for or send a life, ask for or send gate help) and keeps level progress in step
 * between the device and the server. Login runs FB.Login, then onLoginComplete logs into Parse,
 * and the Parse listener onParseLogin starts the profile, friends and request queries;
 * LOGIN_SUCCESSFUL is published only after both the profile and friends queries have set their
 * finished flags. State changes are announced through publishFacebookEvent, which also fires the
 * one-shot login and consume callbacks. Start must run first, since it creates the local store,
 * the picture loader and the listeners that Destroy later removes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.brataren.analytics;
using com.brataren.parse.data;
using com.brataren.tentenworld.finance.transactions;
using UnityEngine;
using Facebook;
using FacebookData;
using Parse;
/// <summary>
/// Implements both FacebookManager and Provider. Network replies arrive in delegates, and the
/// fields below are read and written from those delegates as well as from the public methods.
/// </summary>
internal class FacebookManagerProvider : FacebookManager, Provider
{
	/// <summary>
	/// Permission scopes asked for on every FB.Login call, comma-separated.
	/// </summary>
	private const string PERMISSIONS = "public_profile,user_friends,user_birthday";
	/// <summary>
	/// Graph path for the player's own profile. The fields listed here are what queryMe
	/// deserializes into FacebookPersonData, including a 128 by 128 picture URL.
	/// </summary>
	private const string QUERY_ME = "/v2.2/me?fields=first_name,last_name,id,gender,birthday,locale,timezone,installed,picture.width(128).height(128)";
	/// <summary>
	/// Graph path for the friend list; its installed field is what queryFriends filters on.
	/// </summary>
	private const string QUERY_FRIENDS = "/v2.2/me/friends?fields=first_name,last_name,id,gender,installed,picture.width(128).height(128)";
	/// <summary>
	/// Graph path read by both request-loading methods, and reloaded after ConsumeReceivedRequests
	/// replies.
	/// </summary>
	private const string QUERY_ALL_REQUESTS = "/v2.2/me/apprequests";
	/// <summary>
	/// Tag written into a request's data field when it is sent and matched by exact equality when
	/// requests are read back, which is how each received request gets its FacebookRequestType; the
	/// next three constants play the same role for the other types.
	/// </summary>
	private const string ASK_FOR_LIFE_DATA_STRING = "ask_for_life";
	private const string SEND_LIFE_DATA_STRING = "send_life";
	private const string ASK_FOR_GATE_HELP_DATA_STRING = "ask_for_gate_help";
	private const string SEND_GATE_HELP_DATA_STRING = "send_gate_help";

	/// <summary>
	/// Cached Facebook id, read from local storage in Start and cleared by Logout. While it is
	/// non-empty, IsLoggedIn reports true even before the SDK has a session, and Start uses it to
	/// start a new login automatically.
	/// </summary>
	private string facebookId;

	/// <summary>
	/// The player's profile with per-level progress. It is null before any profile is loaded or
	/// after Logout, and the progress listeners check for that before doing anything.
	/// </summary>
	private IFacebookPerson me;
	/// <summary>
	/// Friends who have the game installed, replaced as a whole by setFriends rather than edited in
	/// place.
	/// </summary>
	private List<IFacebookPerson> friends = new List<IFacebookPerson>();
	private FacebookPictureUtil pictureUtil;
	/// <summary>
	/// Together these two flags gate LOGIN_SUCCESSFUL: queryMe and queryFriends each set one when
	/// done, and checkRequestsFinishedAndPublish clears both once it publishes.
	/// </summary>
	private bool isMeRequestsFinished;
	private bool isFriendsRequestsFinished;

	/// <summary>
	/// Received requests split by type in setRequests; each list is replaced with a new one rather
	/// than cleared.
	/// </summary>
	private List<FacebookRequest> receivedAskForLifeRequests = new List<FacebookRequest>();
	private List<FacebookRequest> receivedSendLifeRequests = new List<FacebookRequest>();
	private List<FacebookRequest> receivedAskForGateHelpRequests = new List<FacebookRequest>();
	private List<FacebookRequest> receivedSendGateHelpRequests = new List<FacebookRequest>();

	/// <summary>
	/// Long-lived subscribers that receive every published event.
	/// </summary>
	private List<Action<FacebookEvent>> facebookListeners = new List<Action<FacebookEvent>> ();
	/// <summary>
	/// One-shot callbacks. loginCallback is fired and cleared by the first LOGIN_SUCCESSFUL or
	/// LOGIN_FAILED, and consumeRequestsCallback by the first REQUEST_SENT_* event.
	/// </summary>
	private Action<FacebookEvent> loginCallback;
	private Action<FacebookEvent> consumeRequestsCallback;

	/// <summary>
	/// Local store for the cached profile, friends and pictures, created in Start and shut down in
	/// Destroy.
	/// </summary>
	private FacebookDB fbDB;

	public FacebookManagerProvider ()
	{
	}

	public void Start ()
	{
		// The store must exist before the cached profile and friends are read from it a few lines
		// down.
		fbDB = new FacebookDB ();
		fbDB.Start ();
		pictureUtil = new GameObject ("FacebookPictureUtil").AddComponent<FacebookPictureUtil> ();

		// These four listeners feed local progress and balance changes to the server; Destroy
		// removes the same four.
		Locator.GetLevelProgress ().AddLevelListener (levelListener);
		Locator.GetLevelProgress ().AddScoreListener (scoreListener);
		Locator.GetLevelProgress ().AddStarListener (starListener);
		Locator.GetFinance ().AddBalanceUpdateListener (balanceListener);

		facebookId = FacebookUtil.RetrieveFacebookIdFromLocal ();
		// Cached data is set with persistence off, since it was just read from the same store;
		// each setter still publishes its update event.
		setMe (FacebookUtil.RetrieveMeFromLocal (fbDB),false);
		setFriends (FacebookUtil.RetrieveFriendsFromLocal (fbDB),false);

		// The Parse login listener is attached only once the SDK is initialised. An existing SDK
		// session logs straight into Parse, and a cached id with no session starts a new FB.Login;
		// otherwise nothing starts. Both login paths end in onParseLogin.
		FB.Init (delegate() {
			Locator.GetParseManager().AddLoginListener(onParseLogin);
			if (FB.IsLoggedIn) {
				Locator.GetParseManager().Login(FB.UserId, FB.AccessToken, DateTime.Now);
			} else if (!String.IsNullOrEmpty (facebookId)) {
				FB.Login (PERMISSIONS, onLoginComplete);
			}
		});

		// Pause events drive the resume refresh in OnPause.
		Locator.RegisterPauseListener (OnPause);
	}

	public void Destroy ()
	{
		// Undoes what Start registered, including the Parse login listener added inside the
		// FB.Init callback.
		Locator.RemovePauseListener (OnPause);

		Locator.GetLevelProgress ().RemoveLevelListener (levelListener);
		Locator.GetLevelProgress ().RemoveScoreListener (scoreListener);
		Locator.GetLevelProgress ().RemoveStarListener (starListener);
		Locator.GetFinance ().RemoveBalanceUpdateListener (balanceListener);

		Locator.GetParseManager().RemoveLoginListener(onParseLogin);

		fbDB.Destroy ();
	}

	/// <summary>
	/// On resume (pause false), the received requests are emptied at once. If the SDK still has a
	/// session, Parse is logged into again, and onParseLogin then queries the profile, friends and
	/// requests anew. Going into pause does nothing.
	/// </summary>
	public void OnPause (bool pause)
	{
		if (!pause) {
			setRequests(new List<FacebookRequest>());
			if (FB.IsLoggedIn) {
				Locator.GetParseManager ().Login (FB.UserId, FB.AccessToken, DateTime.Now);
			}
		}
	}

	public string GetAppId ()
	{
		return FB.AppId;
	}

	/// <summary>
	/// True when a Facebook id is cached locally, even without an SDK session; otherwise the SDK's
	/// own state. A player who logged in before therefore counts as logged in while offline.
	/// </summary>
	public bool IsLoggedIn ()
	{
		if(!String.IsNullOrEmpty(facebookId)) {
			return true;
		}
		return FB.IsLoggedIn;
	}

	/// <summary>
	/// Stores the callback so publishFacebookEvent can fire it once with the login outcome. A
	/// second Login before the first finishes replaces the earlier callback.
	/// </summary>
	public void Login (Action<FacebookEvent> callback)
	{
		loginCallback = callback;
		FB.Login (PERMISSIONS, onLoginComplete);
	}

	/// <summary>
	/// Logs out of Parse and the SDK, then clears the profile, friends and requests; each of these
	/// publishes its own update event. Only after that are the cached id and local data removed and
	/// LOGOUT published.
	/// </summary>
	public void Logout ()
	{
		Locator.GetParseManager ().Logout ();
		FB.Logout ();
		setMe (null,false);
		setFriends (new List<IFacebookPerson>(),false);
		setRequests (new List<FacebookRequest> ());
		facebookId = null;
		FacebookUtil.DeleteLocalDBFacebookData (fbDB);
		publishFacebookEvent (FacebookEvent.LOGOUT);
	}

	/// <summary>
	/// Sends a send-life request to the given ids, or passes no recipients to the SDK when the list
	/// is null. The outcome is published as REQUEST_SENT_SUCCESSFUL, CANCELED or FAILED.
	/// </summary>
	public void SendLifeToFriends (List<string> to = null)
	{
		if (FB.IsLoggedIn) {
			string[] toArray = null;
			if(to != null) {
				toArray = to.ToArray ();
			}

			FB.AppRequest (Locator.GetLocalization ().GetString(Dict.FB_REQUEST_MESSAGE_SENDLIFE), to:toArray, data: SEND_LIFE_DATA_STRING, title: Locator.GetLocalization ().GetString(Dict.FB_REQUEST_TITLE_SENDLIFE), callback: delegate(FBResult result) {
				if (result.Error != null) {
					Debug.Log ("Facebook Error: " + result.Error);
					publishFacebookEvent (FacebookEvent.REQUEST_SENT_FAILED);
					return;
				}
				FacebookRequestResponseData requestResult = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookRequestResponseData> (result.Text);
				// An empty recipient list in the reply means the dialog was closed without
				// sending.
				if (requestResult.to.Count == 0) {
					publishFacebookEvent (FacebookEvent.REQUEST_SENT_CANCELED);
				} else {
					// One achievement step per recipient, so sending to three friends triggers the
					// topic three times.
					for(int i = 0;i<requestResult.to.Count;i++) {
						Locator.GetAchievement().Trigger(Achievements.AchievementTopic.SEND_LIFE_TO_FRIENDS,1);
					}
					publishFacebookEvent (FacebookEvent.REQUEST_SENT_SUCCESSFUL);
				}
			} );

			// Analytics are tracked right after the request is started, before its reply arrives,
			// whatever the outcome.
			Locator.GetAnalytics().TrackEvent(AnalyticEvent.FB_LIFE_FULFILL, new System.Collections.Generic.Dictionary<string,string>());
			Locator.GetUpsight().TrackEvent("social", "request", "life", "accepted");
		} else {
			publishFacebookEvent (FacebookEvent.REQUEST_SENT_FAILED);
		}
	}

	/// <summary>
	/// Unlike the send methods, the ask methods report only to the given callback and publish no
	/// event.
	/// </summary>
	public void AskForLifeFromFriends (Action<FacebookEvent> callback)
	{
		if (FB.IsLoggedIn) {
			FB.AppRequest (Locator.GetLocalization ().GetString(Dict.FB_REQUEST_MESSAGE_ASKFORLIFE), data: ASK_FOR_LIFE_DATA_STRING, title: Locator.GetLocalization ().GetString(Dict.FB_REQUEST_TITLE_ASKFORLIFE), callback: delegate(FBResult requestResult) {
				if (requestResult.Error != null) {
					Debug.Log ("Facebook Error: " + requestResult.Error);
					callback (FacebookEvent.REQUEST_SENT_FAILED);
					return;
				}
				FacebookRequestResponseData requestResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookRequestResponseData> (requestResult.Text);
				if (requestResponseData.to.Count == 0) {
					callback (FacebookEvent.REQUEST_SENT_CANCELED);
					return;
				}
				callback (FacebookEvent.REQUEST_SENT_SUCCESSFUL);
			} );
			Locator.GetAnalytics().TrackEvent(AnalyticEvent.FB_LIFE_REQUEST, new System.Collections.Generic.Dictionary<string,string>());
			Locator.GetUpsight().TrackEvent("social", "request", "life", "sent");
		} else {
			callback (FacebookEvent.REQUEST_SENT_FAILED);
		}
	}

	/// <summary>
	/// Same flow as SendLifeToFriends with the gate-help tag, but without the achievement count.
	/// </summary>
	public void SendGateHelpToFriends (List<string> to = null)
	{
		if (FB.IsLoggedIn) {
			string[] toArray = null;
			if(to != null) {
				toArray = to.ToArray ();
			}
			FB.AppRequest (Locator.GetLocalization ().GetString(Dict.FB_REQUEST_MESSAGE_SENDGATEHELP), to:toArray, data: SEND_GATE_HELP_DATA_STRING, title: Locator.GetLocalization ().GetString(Dict.FB_REQUEST_TITLE_SENDGATEHELP), callback: delegate(FBResult result) {
				if (result.Error != null) {
					Debug.Log ("Facebook Error: " + result.Error);
					publishFacebookEvent (FacebookEvent.REQUEST_SENT_FAILED);
					return;
				}
				FacebookRequestResponseData requestResult = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookRequestResponseData> (result.Text);
				if (requestResult.to.Count == 0) {
					publishFacebookEvent (FacebookEvent.REQUEST_SENT_CANCELED);
				} else {
					publishFacebookEvent (FacebookEvent.REQUEST_SENT_SUCCESSFUL);
				}
			} );
			Locator.GetUpsight().TrackEvent("social", "request", "gate", "accepted");
		} else {
			publishFacebookEvent (FacebookEvent.REQUEST_SENT_FAILED);
		}
	}

	/// <summary>
	/// Same flow as AskForLifeFromFriends with the gate-help tag.
	/// </summary>
	public void AskForGateHelpFromFriends (Action<FacebookEvent> callback)
	{
		if (FB.IsLoggedIn) {
			FB.AppRequest (Locator.GetLocalization ().GetString(Dict.FB_REQUEST_MESSAGE_ASKFORGATEHELP), data: ASK_FOR_GATE_HELP_DATA_STRING, title: Locator.GetLocalization ().GetString(Dict.FB_REQUEST_TITLE_ASKFORGATEHELP), callback: delegate(FBResult requestResult) {
				if (requestResult.Error != null) {
					Debug.Log ("Facebook Error: " + requestResult.Error);
					callback (FacebookEvent.REQUEST_SENT_FAILED);
					return;
				}
				FacebookRequestResponseData requestResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookRequestResponseData> (requestResult.Text);
				if (requestResponseData.to.Count == 0) {
					callback (FacebookEvent.REQUEST_SENT_CANCELED);
					return;
				}
				callback (FacebookEvent.REQUEST_SENT_SUCCESSFUL);
			} );
			Locator.GetUpsight().TrackEvent("social", "request", "gate", "sent");
		} else {
			callback (FacebookEvent.REQUEST_SENT_FAILED);
		}
	}

	/// <summary>
	/// Posts a feed story whose localized text is filled with the level, score and stars. The SDK
	/// call takes no callback, so only the not-logged-in case produces an event.
	/// </summary>
	public void PostFeedStory(int level, int score, int stars) {
		if (FB.IsLoggedIn) {
			string description = Locator.GetLocalization().GetString(Dict.FB_POST_LEVEL_HIGHSCORE, level.ToString(), score.ToString(), stars.ToString());
			FB.Feed (string.Empty, "1010.world", string.Empty, string.Empty, description,
				"http://static.example/static/1010world_appicon.jpg",
			         string.Empty, string.Empty, string.Empty, string.Empty, null, null);
		} else {
			publishFacebookEvent (FacebookEvent.REQUEST_SENT_FAILED);
		}
	}

	/// <summary>
	/// With no profile loaded, a new placeholder person named Player with id 0 is returned, so
	/// callers never get null.
	/// </summary>
	public IFacebookPerson GetMe ()
	{
		if(me == null) {
			return new FacebookPerson("Player", "0");
		}
		return me;
	}

	/// <summary>
	/// Loops over a copy of the friend list and returns the first person with the id, or null when
	/// none matches.
	/// </summary>
	public IFacebookPerson GetFriend (string id)
	{
		List<IFacebookPerson> predefinedFriend = new List<IFacebookPerson> (friends);
		foreach (IFacebookPerson person in predefinedFriend) {
			if (person.GetId ().Equals (id)) {
				return person;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the live list, which setFriends may later swap for another.
	/// </summary>
	public List<IFacebookPerson> GetFriends ()
	{
		return friends;
	}

	/// <summary>
	/// Collects the received requests whose sender matches a friend, grouped in the order ask for
	/// life, send life, ask for gate help, send gate help. Requests from anyone not in the friend
	/// list are left out, for instance while friends have not loaded yet.
	/// </summary>
	public List<FacebookRequest> GetAllReceivedRequests ()
	{
		List<FacebookRequest> allReceivedRequests = new List<FacebookRequest>();
		List<FacebookRequest> validAskForLife = new List<FacebookRequest> ();

		// A request is added once for each friend whose id equals its sender id.
		foreach (FacebookRequest request in receivedAskForLifeRequests) {
			foreach(IFacebookPerson predefinedFriend in friends) {
				if(predefinedFriend.GetId().Equals(request.fromId)) {
					validAskForLife.Add(request);
				}
			}
		}
		List<FacebookRequest> validSendLife = new List<FacebookRequest> ();

		foreach (FacebookRequest request in receivedSendLifeRequests) {
			foreach(IFacebookPerson predefinedFriend in friends) {
				if(predefinedFriend.GetId().Equals(request.fromId)) {
					validSendLife.Add(request);
				}
			}
		}

		List<FacebookRequest> validAskForGateHelp = new List<FacebookRequest> ();
		foreach (FacebookRequest request in receivedAskForGateHelpRequests) {
			foreach(IFacebookPerson predefinedFriend in friends) {
				if(predefinedFriend.GetId().Equals(request.fromId)) {
					validAskForGateHelp.Add(request);
				}
			}
		}

		List<FacebookRequest> validSendGateHelp = new List<FacebookRequest> ();
		foreach (FacebookRequest request in receivedSendGateHelpRequests) {
			foreach(IFacebookPerson predefinedFriend in friends) {
				if(predefinedFriend.GetId().Equals(request.fromId)) {
					validSendGateHelp.Add(request);
				}
			}
		}

		allReceivedRequests.AddRange (validAskForLife);
		allReceivedRequests.AddRange (validSendLife);
		allReceivedRequests.AddRange (validAskForGateHelp);
		allReceivedRequests.AddRange (validSendGateHelp);

		return allReceivedRequests;
	}

	/// <summary>
	/// Answers the chosen requests by type. Asks are answered with a matching send request to their
	/// senders, and sends are applied in game. Handled requests are then deleted from Facebook and
	/// the request list is reloaded. The callback is kept so publishFacebookEvent can fire it on
	/// the REQUEST_SENT_* event from that reload or from a failed reply.
	/// </summary>
	public void ConsumeReceivedRequests (List<FacebookRequest> requests,Action<FacebookEvent> callback)
	{
		consumeRequestsCallback = callback;

		List<FacebookRequest> askForLifeRequests = new List<FacebookRequest> ();
		List<FacebookRequest> sendLifeRequests = new List<FacebookRequest> ();

		List<FacebookRequest> askForGateHelpRequests = new List<FacebookRequest> ();
		List<FacebookRequest> sendGateHelpRequests = new List<FacebookRequest> ();

		List<String> askForLifeTargets = new List<string> ();
		List<String> sendLifeTargets = new List<string> ();

		List<String> askForGateHelpTargets = new List<string> ();
		List<String> sendGateHelpTargets = new List<string> ();

		// Requests are split into the four types, and each sender id is collected as a reply
		// target.
		foreach (FacebookRequest request in requests) {
			if (request.requestType == FacebookRequestType.ASK_FOR_LIFE) {
				askForLifeTargets.Add (request.fromId);
				askForLifeRequests.Add (request);
			}
			if (request.requestType == FacebookRequestType.SEND_LIFE) {
				sendLifeTargets.Add (request.fromId);
				sendLifeRequests.Add (request);
			}
			if (request.requestType == FacebookRequestType.ASK_FOR_GATE_HELP) {
				askForGateHelpTargets.Add (request.fromId);
				askForGateHelpRequests.Add (request);
			}
			if (request.requestType == FacebookRequestType.SEND_GATE_HELP) {
				sendGateHelpTargets.Add (request.fromId);
				sendGateHelpRequests.Add (request);
			}
		}

		// Counts down the four branches and the final check below. Each branch counts itself when
		// done, or at once if it has no work; whichever comes last starts the one requery.
		int pendingBranches = 5;

		// Ask-for-life requests are answered with one send-life request to all the asking friends.
		// Example: with two ask-for-life requests and no others, the three empty branches take the
		// counter from five to two and the final check takes it to one. After the reply, the
		// second deletion brings it to zero and the reload starts.
		if (askForLifeRequests.Count > 0) {
			FB.AppRequest (Locator.GetLocalization ().GetString(Dict.FB_REQUEST_REPLY_MESSAGE_LIFE),to: askForLifeTargets.ToArray(), data: SEND_LIFE_DATA_STRING, title: Locator.GetLocalization ().GetString(Dict.FB_REQUEST_TITLE_SENDLIFE), callback: delegate(FBResult result) {
				// A null result ends this branch without deleting the requests.
				if (result == null) {
					if(--pendingBranches == 0) {
						requeryAllReceivedRequests();
					}
					return;
				}
				if (result.Error != null) {
					Debug.Log ("Error: " + result.Error);
					publishFacebookEvent (FacebookEvent.REQUEST_SENT_FAILED);
					return;
				}
				FacebookRequestResponseData requestResult = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookRequestResponseData> (result.Text);

				// Empty recipients means the reply dialog was canceled; the branch finishes and
				// the ask requests are kept.
				if (requestResult.to.Count == 0) {
					if(--pendingBranches == 0) {
						requeryAllReceivedRequests();
					}
				} else {
					// Deletions can finish in any order. Only the reply that brings the count up
					// to the number of requests ends the branch.
					int receivedDeleteRequestResults = 0;

					foreach (FacebookRequest pendingRequest in askForLifeRequests) {
						FB.API (pendingRequest.requestId, HttpMethod.DELETE, delegate(FBResult deleteRequest) {
							receivedDeleteRequestResults ++;
							if(receivedDeleteRequestResults == askForLifeRequests.Count) {
								if(--pendingBranches == 0) {
									requeryAllReceivedRequests();
								}
							}
						});
					}
				}
			} );
		} else {
			pendingBranches--;
		}

		// Each send-life request grants one life while lives are below the maximum. Once the
		// maximum is reached the loop stops, and the remaining requests stay undeleted for later.
		// Example: with 3 of 5 lives and four requests, two lives are granted and two requests are
		// deleted.
		if (sendLifeRequests.Count > 0) {
			List<FacebookRequest> requestsToBeDeleted = new List<FacebookRequest>();
			foreach(FacebookRequest pendingRequest in  sendLifeRequests) {
				if(Locator.GetLife().GetCurrentLives() < Locator.GetLife().GetMaxLives()) {
					Locator.GetLife().RewardLife(1);
					requestsToBeDeleted.Add(pendingRequest);
				} else {
					break;
				}
			}
			// If no life was granted, the branch ends at once, since no deletion will call back.
			if(requestsToBeDeleted.Count == 0) {
				pendingBranches--;
			}

			int receivedDeleteRequestResults = 0;
			foreach (FacebookRequest requestToBeDeleted in requestsToBeDeleted) {
				FB.API (requestToBeDeleted.requestId, HttpMethod.DELETE, delegate(FBResult deleteRequest) {
					receivedDeleteRequestResults ++;
					if(receivedDeleteRequestResults == requestsToBeDeleted.Count) {
						if(--pendingBranches == 0) {
							requeryAllReceivedRequests();
						}
					}
				});
			}
		} else {
			pendingBranches--;
		}

		// Gate-help asks are answered the same way as life asks, with the send-gate-help tag.
		if (askForGateHelpRequests.Count > 0) {
			FB.AppRequest (Locator.GetLocalization ().GetString(Dict.FB_REQUEST_REPLY_MESSAGE_GATEHELP),to: askForGateHelpTargets.ToArray(), data: SEND_GATE_HELP_DATA_STRING, title: Locator.GetLocalization ().GetString(Dict.FB_REQUEST_TITLE_SENDGATEHELP), callback: delegate(FBResult result) {
				if (result == null) {
					if(--pendingBranches == 0) {
						requeryAllReceivedRequests();
					}
					return;
				}
				if (result.Error != null) {
					Debug.Log ("Error" + result.Error);
					publishFacebookEvent (FacebookEvent.REQUEST_SENT_FAILED);
					return;
				}
				FacebookRequestResponseData requestResult = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookRequestResponseData> (result.Text);

				if (requestResult.to.Count == 0) {
					if(--pendingBranches == 0) {
						requeryAllReceivedRequests();
					}
				} else {
					int receivedDeleteRequestResults = 0;
					
					foreach (FacebookRequest pendingRequest in askForGateHelpRequests) {
						FB.API (pendingRequest.requestId, HttpMethod.DELETE, delegate(FBResult deleteRequest) {
							receivedDeleteRequestResults ++;
							if(receivedDeleteRequestResults == askForGateHelpRequests.Count) {
								if(--pendingBranches == 0) {
									requeryAllReceivedRequests();
								}
							}
						});
					}
				}
			} );
		} else {
			pendingBranches--;
		}

		// Each send-gate-help request is passed to the gating system with its sender looked up in
		// the friend list (null when the sender is not a friend), and is then deleted.
		if (sendGateHelpRequests.Count > 0) {
			List<FacebookRequest> requestsToBeDeleted = new List<FacebookRequest>();
			foreach(FacebookRequest pendingRequest in  sendGateHelpRequests) {
				Locator.GetGating().TryProvideFriend(GetFriend(pendingRequest.fromId));
				requestsToBeDeleted.Add(pendingRequest);
			}
			if(requestsToBeDeleted.Count == 0) {
				pendingBranches--;
			}
			
			int receivedDeleteRequestResults = 0;
			foreach (FacebookRequest requestToBeDeleted in requestsToBeDeleted) {
				FB.API (requestToBeDeleted.requestId, HttpMethod.DELETE, delegate(FBResult deleteRequest) {
					receivedDeleteRequestResults ++;
					if(receivedDeleteRequestResults == requestsToBeDeleted.Count) {
						if(--pendingBranches == 0) {
							requeryAllReceivedRequests();
						}
					}
				});
			}
		} else {
			pendingBranches--;
		}

		// Starts the requery here when every branch finished synchronously, meaning none had
		// outstanding network calls.
		if(--pendingBranches == 0) {
			requeryAllReceivedRequests ();
		}

	}
	

	/// <summary>
	/// Creates the list if it is null. The same listener added twice is called twice.
	/// </summary>
	public void AddFacebookListener (Action<FacebookEvent> listener)
	{
		if (facebookListeners == null) {
			facebookListeners = new List<Action<FacebookEvent>> ();
		}
		facebookListeners.Add (listener);
	}

	/// <summary>
	/// Removes one occurrence of the listener, if present.
	/// </summary>
	public void RemoveFacebookListener (Action<FacebookEvent> listener)
	{
		if (facebookListeners != null) {
			facebookListeners.Remove (listener);
		}
	}

	/// <summary>
	/// Dispatch order is the login callback, the one-time login reward, the consume callback, then
	/// the subscribers. Any REQUEST_SENT_* event, whichever method publishes it, completes a
	/// pending consume callback.
	/// </summary>
	private void publishFacebookEvent (FacebookEvent facebookEvent)
	{
		if (loginCallback != null) {
			if (facebookEvent == FacebookEvent.LOGIN_SUCCESSFUL || facebookEvent == FacebookEvent.LOGIN_FAILED) {
				loginCallback (facebookEvent);
				// Clearing the finished flags after a login result means a later login starts with
				// both queries pending.
				loginCallback = null;
				isMeRequestsFinished = false;
				isFriendsRequestsFinished = false;
			}
		}

		if(facebookEvent == FacebookEvent.LOGIN_SUCCESSFUL) {
			processInitialFacebookLoginReward();
		}

		if (consumeRequestsCallback != null) {
			if (facebookEvent == FacebookEvent.REQUEST_SENT_SUCCESSFUL ||
			    facebookEvent == FacebookEvent.REQUEST_SENT_FAILED ||
			    facebookEvent == FacebookEvent.REQUEST_SENT_CANCELED) {
				
				consumeRequestsCallback (facebookEvent);
				consumeRequestsCallback = null;
			}
		}


		if (facebookListeners == null) {
			facebookListeners = new List<Action<FacebookEvent>> ();
		}

		// Subscribers are called from a copied array, so one that adds or removes listeners while
		// handling the event does not disturb this loop.
		Action<FacebookEvent>[] facebookListenersArray = new Action<FacebookEvent>[facebookListeners.Count];
		facebookListeners.CopyTo (facebookListenersArray);
		foreach (Action<FacebookEvent> listener in facebookListenersArray) {
			if (listener != null) {
				listener.Invoke (facebookEvent);
			}
		}
	}

	/// <summary>
	/// Grants the Facebook connect bonus once. The flag is stored before the reward is given, so
	/// later logins find it set and skip.
	/// </summary>
	private void processInitialFacebookLoginReward(){
		if (!Locator.GetDB().GetBool (UIConstant.IS_REWARDED_FOR_FACEBOOK_KEY, false)) {
			Locator.GetDB().SetBool (UIConstant.IS_REWARDED_FOR_FACEBOOK_KEY, true, true);
			Locator.GetFinance().Reward(com.brataren.tentenworld.finance.transactions.Reason.FACEBOOKCONNECT, Locator.GetFinance().GetCost(Item.FACEBOOK_REWARD));
		}
	}

	/// <summary>
	/// Loads the player's profile and reports it to analytics and Parse. Once the picture arrives,
	/// it builds the profile from the Parse user data, merges or overwrites local progress, syncs
	/// transactions and marks its half of the login done. An error publishes LOGIN_FAILED.
	/// </summary>
	private void queryMe ()
	{
		isMeRequestsFinished = false;
		FB.API (QUERY_ME, HttpMethod.GET, delegate(FBResult result) {
			if(result.Error != null){
				Debug.Log ("Error: " + result.Error);
				publishFacebookEvent (FacebookEvent.LOGIN_FAILED);
				return;
			}

			FacebookPersonData metaData = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookPersonData> (result.Text);

			Dictionary<string, string> data = new Dictionary<string, string> ();
			data.Add ("first_name", metaData.first_name);
			data.Add ("last_name", metaData.last_name);
			data.Add ("gender", metaData.gender);
			data.Add ("birthday", metaData.birthday);
			data.Add ("locale", metaData.locale);
			data.Add ("timezone", metaData.timezone.ToString ());
			Locator.GetAnalytics ().TrackEvent (AnalyticEvent.FB_DATA, data);
			Locator.GetUpsight().TrackEvent("social", "connect", string.Empty, "user_data", string.Empty, data);

			Locator.GetParseManager().SendMyPersonalInfo(metaData.first_name,metaData.last_name);

			pictureUtil.RequestPicture(metaData.id,metaData.picture.data.url,fbDB, delegate(Texture2D picture) {
				ParseUserData parseUserData = new ParseUserData (ParseUser.CurrentUser);

				FacebookPerson me = new FacebookPerson(metaData.first_name, metaData.id);
				me.SetPicture(picture);
				// A server level of zero is treated as no stored progress, so the local current
				// level is used instead.
				me.SetCurrentLevel (parseUserData.currentLevel == 0? Locator.GetLevelProgress().GetCurrentLevel():parseUserData.currentLevel);

				// Levels below the current one take the server score and stars, falling back to
				// local values where the server has zero. Any gate the server marks unlocked at
				// the next level is force-opened. Example: a server level of 4 fills levels 1 to 3
				// and checks gates 2 to 4.
				for(int i = 1; i < parseUserData.currentLevel; i++) {
					me.SetLevelScore(i, parseUserData.levelScore[i] == 0? Locator.GetLevelProgress().GetScore(i):parseUserData.levelScore[i]);
					me.SetLevelStars(i, parseUserData.levelStars[i] == 0? Locator.GetLevelProgress().GetStars(i):parseUserData.levelStars[i]);
					if(parseUserData.unlockedGates[i+1]) {
						Locator.GetGating().RequestOpenGate(i+1,com.brataren.gating.GateUnlockMethod.FORCEUNLOCK);
					}
				}

				setMe(me,true);

				// Progress is overwritten only when a different Facebook user logged in last on
				// this device. With no earlier login, or the same user, it is merged.
				string lastLoginId = Locator.GetDB().GetString("fb_last_login_id",string.Empty);
				bool shouldOverwrite;
				if(string.IsNullOrEmpty(lastLoginId)) {
					shouldOverwrite = false;
				} else {
					if(lastLoginId.Equals(FB.UserId)) {
						shouldOverwrite = false;
					} else {
						shouldOverwrite = true;
					}
				}


				if(shouldOverwrite) {
					overwriteProgress();
				} else {
					syncProgress ();
				}

				// The overwrite decision also tells the finance system whether to replace or merge
				// transactions.
				Locator.GetFinance().SyncTransactions(parseUserData.transactions,shouldOverwrite);

				isMeRequestsFinished = true;
				checkRequestsFinishedAndPublish();
			});
		});
	}

	/// <summary>
	/// Loads the friends and keeps those with the game installed. For each one, it fetches Parse
	/// user data and then a picture before adding a person. Success and failure of the Parse lookup
	/// both count toward finishing, so the friends half of the login completes once every friend
	/// has reported back.
	/// </summary>
	private void queryFriends ()
	{
		isFriendsRequestsFinished = false;
		FB.API (QUERY_FRIENDS, HttpMethod.GET, delegate(FBResult result) {
			if(result.Error != null){
				Debug.Log ("Error: " + result.Error);
				publishFacebookEvent (FacebookEvent.LOGIN_FAILED);
				return;
			}
			FacebookFriendsData friendsData = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookFriendsData> (result.Text);
			
			List<FacebookData.FacebookPersonData> facebookPersonMetaDataList = new List<FacebookData.FacebookPersonData> ();
			for(int i = 0; i <friendsData.data.Count;i++) {
				FacebookData.FacebookPersonData personData = friendsData.data[i];
				if(friendsData.data[i].installed) {
					facebookPersonMetaDataList.Add(personData);
				}
			}
			
			List<IFacebookPerson> newFriendList = new List<IFacebookPerson> ();

			// With no installed friends, this half finishes here, because the loop below does not
			// run.
			if (facebookPersonMetaDataList.Count == 0) {
				setFriends (newFriendList,false);
				isFriendsRequestsFinished = true;
				checkRequestsFinishedAndPublish ();
			}

			int finishedRequests = 0;
			for (int i = 0; i < facebookPersonMetaDataList.Count; i++) {
				FacebookPersonData metaData = facebookPersonMetaDataList [i];
				Locator.GetParseManager().RequestParseUser(metaData.id,delegate(ParseUserData parseUserData) {
					pictureUtil.RequestPicture (metaData.id, metaData.picture.data.url,fbDB, delegate(Texture2D picture) {
						FacebookPerson facebookPerson = new FacebookPerson (metaData.first_name, metaData.id);
						facebookPerson.SetPicture (picture);
					
						facebookPerson.SetCurrentLevel(parseUserData.currentLevel);
						for(int j = 1;j<parseUserData.currentLevel;j++) {
							facebookPerson.SetLevelScore(j,parseUserData.levelScore[j]);
							facebookPerson.SetLevelStars(j,parseUserData.levelStars[j]);
						}

						newFriendList.Add (facebookPerson);
						// Friend ids are stored under keys numbered by completion order, not by
						// position in the reply.
						fbDB.SetString (finishedRequests + "_fb_friend_id", metaData.id, false);

						finishedRequests++;
						if (finishedRequests == facebookPersonMetaDataList.Count) {
							setFriends (newFriendList,true);
							isFriendsRequestsFinished = true;
							checkRequestsFinishedAndPublish ();
						}
					});
				},delegate{
					finishedRequests++;
					if (finishedRequests == facebookPersonMetaDataList.Count) {
						setFriends (newFriendList,true);
						isFriendsRequestsFinished = true;
						checkRequestsFinishedAndPublish ();
					}
				});
			}
			// The count is written right after the lookups start, not when they finish.
			fbDB.SetInt("fb_friend_count", facebookPersonMetaDataList.Count, false);
		});
	}

	/// <summary>
	/// Reloads requests after ConsumeReceivedRequests and ends with either REQUEST_SENT_FAILED or
	/// REQUEST_SENT_SUCCESSFUL, which fires the pending consume callback. On error, the request
	/// lists are emptied first.
	/// </summary>
	private void requeryAllReceivedRequests ()
	{
		FB.API (QUERY_ALL_REQUESTS, HttpMethod.GET, delegate(FBResult result) {
			if(result.Error != null){
				Debug.Log ("Error: " + result.Error);
				setRequests(new List<FacebookRequest>());
				publishFacebookEvent (FacebookEvent.REQUEST_SENT_FAILED);
				return;
			}
			FacebookRequestData requestsData = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookRequestData> (result.Text);

			int length = requestsData.data.Count;
			List<FacebookRequest> requests = new List<FacebookRequest>();

			for(int i = 0;i<length;i++) {
				FacebookRequestData.RequestData data = requestsData.data[i];
				// A request with no tag, or a tag matching none of the four constants, is skipped.
				if(data.data != null && data.data.Equals(ASK_FOR_LIFE_DATA_STRING)) {
					FacebookRequest request = new FacebookRequest(FacebookRequestType.ASK_FOR_LIFE,
					                                              data.id,
					                                              data.from.id,
					                                              data.to.id,
					                                              DateTime.Parse(data.created_time));
					requests.Add(request);
				}

				if(data.data != null && data.data.Equals(SEND_LIFE_DATA_STRING)) {
					FacebookRequest request = new FacebookRequest(FacebookRequestType.SEND_LIFE,
					                                              data.id,
					                                              data.from.id,
					                                              data.to.id,
					                                              DateTime.Parse(data.created_time));
					requests.Add(request);
				}

				if(data.data != null && data.data.Equals(ASK_FOR_GATE_HELP_DATA_STRING)) {
					FacebookRequest request = new FacebookRequest(FacebookRequestType.ASK_FOR_GATE_HELP,
					                                              data.id,
					                                              data.from.id,
					                                              data.to.id,
					                                              DateTime.Parse(data.created_time));
					requests.Add(request);
				}

				if(data.data != null && data.data.Equals(SEND_GATE_HELP_DATA_STRING)) {
					FacebookRequest request = new FacebookRequest(FacebookRequestType.SEND_GATE_HELP,
					                                              data.id,
					                                              data.from.id,
					                                              data.to.id,
					                                              DateTime.Parse(data.created_time));
					requests.Add(request);
				}
			}

			setRequests(requests);
			publishFacebookEvent(FacebookEvent.REQUEST_SENT_SUCCESSFUL);
		});
	}

	/// <summary>
	/// Same parsing as requeryAllReceivedRequests, but used at login. It announces results only
	/// through setRequests, and on error leaves the current requests as they are.
	/// </summary>
	private void queryAllReceivedRequests ()
	{
		FB.API (QUERY_ALL_REQUESTS, HttpMethod.GET, delegate(FBResult result) {
			if(result.Error != null){
				Debug.Log ("Error: " + result.Error);
				return;
			}
			FacebookRequestData requestsData = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookRequestData> (result.Text);

			int length = requestsData.data.Count;
			List<FacebookRequest> requests = new List<FacebookRequest>();

			for(int i = 0;i<length;i++) {
				FacebookRequestData.RequestData data = requestsData.data[i];
				if(data.data != null && data.data.Equals(ASK_FOR_LIFE_DATA_STRING)) {
					FacebookRequest request = new FacebookRequest(FacebookRequestType.ASK_FOR_LIFE,
					                                              data.id,
					                                              data.from.id,
					                                              data.to.id,
					                                              DateTime.Parse(data.created_time));
					requests.Add(request);
				}
				
				if(data.data != null && data.data.Equals(SEND_LIFE_DATA_STRING)) {
					FacebookRequest request = new FacebookRequest(FacebookRequestType.SEND_LIFE,
					                                              data.id,
					                                              data.from.id,
					                                              data.to.id,
					                                              DateTime.Parse(data.created_time));
					requests.Add(request);
				}
				
				if(data.data != null && data.data.Equals(ASK_FOR_GATE_HELP_DATA_STRING)) {
					FacebookRequest request = new FacebookRequest(FacebookRequestType.ASK_FOR_GATE_HELP,
					                                              data.id,
					                                              data.from.id,
					                                              data.to.id,
					                                              DateTime.Parse(data.created_time));
					requests.Add(request);
				}
				
				if(data.data != null && data.data.Equals(SEND_GATE_HELP_DATA_STRING)) {
					FacebookRequest request = new FacebookRequest(FacebookRequestType.SEND_GATE_HELP,
					                                              data.id,
					                                              data.from.id,
					                                              data.to.id,
					                                              DateTime.Parse(data.created_time));
					requests.Add(request);
				}
			}
			
			setRequests(requests);
		});
	}

	/// <summary>
	/// A null result gets past the error check and is decided by the SDK state. When logged in, the
	/// user id is stored and Parse login starts, and the flow continues in onParseLogin.
	/// </summary>
	private void onLoginComplete (FBResult result)
	{
		if (result != null && result.Error != null) {
			Debug.Log ("Unable to login Facebook: " + result.Error);
			publishFacebookEvent (FacebookEvent.LOGIN_FAILED);
			return;
		}
		if (FB.IsLoggedIn) {
			Locator.GetDB().SetString("fb_me_id",FB.UserId, false);
			Locator.GetAnalytics().TrackEvent(AnalyticEvent.FB_BOUND, new Dictionary<string, string>());
			Locator.GetUpsight().TrackEvent("social", "connect", string.Empty, "accepted", string.Empty, null);
			Locator.GetParseManager().Login(FB.UserId, FB.AccessToken, DateTime.Now);
		} else {
			Debug.LogError("Unable to login Facebook");
			publishFacebookEvent (FacebookEvent.LOGIN_FAILED);
		}
	}

	/// <summary>
	/// The three queries run in parallel; only the profile and friends queries gate
	/// LOGIN_SUCCESSFUL.
	/// </summary>
	private void onParseLogin(bool isSuccessful) {
		if (isSuccessful) {
			queryMe ();
			queryFriends ();
			queryAllReceivedRequests ();
		} else {
			publishFacebookEvent (FacebookEvent.LOGIN_FAILED);
		}
	}

	/// <summary>
	/// Runs after each half finishes, and only the second caller publishes. The current user id is
	/// stored as the last login before the event, so the next queryMe compares against it.
	/// </summary>
	private void checkRequestsFinishedAndPublish ()
	{
		if (isMeRequestsFinished && isFriendsRequestsFinished) {
			isMeRequestsFinished = false;
			isFriendsRequestsFinished = false;
			Locator.GetDB().SetString("fb_last_login_id",FB.UserId, false);
			publishFacebookEvent (FacebookEvent.LOGIN_SUCCESSFUL);
			Locator.GetDB().Flush();
		}
	}

	/// <summary>
	/// Merges server and local progress level by level, keeping the higher score and the higher
	/// stars on each side. Example: server 120 and 2 stars with local 90 and 3 stars sets local
	/// progress to 120 and 3 stars, and only the stars are sent to the server.
	/// </summary>
	private void syncProgress() {
		// Local listeners are detached while merging, so the SetProgress writes below are not sent
		// back through them; they are reattached at the end.
		Locator.GetLevelProgress ().RemoveLevelListener (levelListener);
		Locator.GetLevelProgress ().RemoveScoreListener (scoreListener);
		Locator.GetLevelProgress ().RemoveStarListener (starListener);

		LevelProgress levelProgress = Locator.GetLevelProgress ();
		ParseManager parseManager = Locator.GetParseManager ();

		int facebookCurrentLevel = me.GetCurrentLevel ();
		int localCurrentLevel = levelProgress.GetCurrentLevel ();

		// Levels up to the higher of the two current levels are checked.
		int endLevel = facebookCurrentLevel > localCurrentLevel? facebookCurrentLevel: localCurrentLevel;

		// The server current level is raised when local is ahead or level with it (a first connect
		// takes the local level). A server level ahead of local is not written to local progress
		// here.
		if(localCurrentLevel >= facebookCurrentLevel) {
			parseManager.SendMyCurrentLevel(localCurrentLevel);
		}

		for (int i = 1; i <= endLevel; i++) {
			int levelScoreFromFacebook = me.GetLevelScore (i);
			int levelScore = levelProgress.GetScore (i);
			int targetLevelScore = levelScoreFromFacebook > levelScore?levelScoreFromFacebook:levelScore;

			int levelStarsFromFacebook = me.GetLevelStars (i);
			int levelStars = levelProgress.GetStars (i);
			int targetLevelStars = levelStarsFromFacebook > levelStars?levelStarsFromFacebook:levelStars;

			if (levelScoreFromFacebook > levelScore || levelStarsFromFacebook > levelStars) {
				levelProgress.SetProgress (i, targetLevelStars, targetLevelScore);
			}

			if (levelScore > levelScoreFromFacebook) {
				me.SetLevelScore (i, levelScore);
				parseManager.SendMyLevelScore (i, levelScore);
			}

			if(levelStars > levelStarsFromFacebook) {
				me.SetLevelStars (i, levelStars);
				parseManager.SendMyLevelStars (i, levelStars);
			}
		}



		Locator.GetLevelProgress ().AddLevelListener (levelListener);
		Locator.GetLevelProgress ().AddScoreListener (scoreListener);
		Locator.GetLevelProgress ().AddStarListener (starListener);
	}

	/// <summary>
	/// Replaces local level, scores and stars with the profile's values; used when a different user
	/// logged in last.
	/// </summary>
	private void overwriteProgress() {
		Locator.GetLevelProgress().OverwriteProgress(me.GetCurrentLevel(), me.GetLevelScoreDict(), me.GetLevelStarsDict());
	}

	/// <summary>
	/// A null profile is not persisted, but ME_UPDATED is still published.
	/// </summary>
	private void setMe(IFacebookPerson newMe,bool isPersist){
		me = newMe;
		if(isPersist && me != null) {
			FacebookUtil.PersistFacebookPerson(me,fbDB);
			fbDB.Flush();
		}
		publishFacebookEvent(FacebookEvent.ME_UPDATED);
	}

	/// <summary>
	/// When persisting, each friend is written before a single flush; FRIENDS_UPDATED goes out
	/// either way.
	/// </summary>
	private void setFriends(List<IFacebookPerson> newFriends, bool isPersist) {
		friends = newFriends;

		if (isPersist) {
			foreach (IFacebookPerson predefinedFriend in friends) {
				FacebookUtil.PersistFacebookPerson (predefinedFriend, fbDB);
			}

			fbDB.Flush();
		}
		publishFacebookEvent(FacebookEvent.FRIENDS_UPDATED);
	}

	/// <summary>
	/// Splits requests into four new lists by type, and a type outside the four is dropped.
	/// REQUESTS_UPDATED is published afterwards.
	/// </summary>
	private void setRequests (List<FacebookRequest> newRequests) {
		List<FacebookRequest> intermediateAskForLifeList = new List<FacebookRequest> ();
		List<FacebookRequest> intermediateSendLifeList = new List<FacebookRequest> ();

		List<FacebookRequest> intermediateAskForGateHelpList = new List<FacebookRequest> ();
		List<FacebookRequest> intermediateSendGateHelpList = new List<FacebookRequest> ();

		foreach (FacebookRequest request in newRequests) {
			if (request.requestType == FacebookRequestType.ASK_FOR_LIFE) {
				intermediateAskForLifeList.Add(request);
			}
			if (request.requestType == FacebookRequestType.SEND_LIFE) {
				intermediateSendLifeList.Add(request);
			}
			if (request.requestType == FacebookRequestType.ASK_FOR_GATE_HELP) {
				intermediateAskForGateHelpList.Add(request);
			}
			if (request.requestType == FacebookRequestType.SEND_GATE_HELP) {
				intermediateSendGateHelpList.Add(request);
			}
		}
		receivedAskForLifeRequests = intermediateAskForLifeList;
		receivedSendLifeRequests = intermediateSendLifeList;

		receivedAskForGateHelpRequests = intermediateAskForGateHelpList;
		receivedSendGateHelpRequests = intermediateSendGateHelpList;
		publishFacebookEvent (FacebookEvent.REQUESTS_UPDATED);
	}

	/// <summary>
	/// The progress listeners only raise the profile's values, never lower them, and send to Parse
	/// only when a Parse user is signed in.
	/// </summary>
	private void levelListener(int level) {
		if (me != null && me.GetCurrentLevel() < level) {
			me.SetCurrentLevel(level);
			publishFacebookEvent(FacebookEvent.ME_UPDATED);

			if(ParseUser.CurrentUser != null) {
				Locator.GetParseManager().SendMyCurrentLevel(level);
			}
		}
	}

	private void scoreListener(int level, int score) {
		if (me != null && me.GetLevelScore(level) < score) {
			me.SetLevelScore(level, score);
			publishFacebookEvent(FacebookEvent.ME_UPDATED);

			if(ParseUser.CurrentUser != null) {
				Locator.GetParseManager().SendMyLevelScore(level, score);
			}
		}
	}
	private void starListener(int level, int star) {
		if (me != null && me.GetLevelStars(level) < star) {
			me.SetLevelStars(level, star);
			publishFacebookEvent(FacebookEvent.ME_UPDATED);

			if(ParseUser.CurrentUser != null) {
				Locator.GetParseManager().SendMyLevelStars(level, star);
			}
		}
	}

	/// <summary>
	/// Any balance change sends the whole transaction list, as long as a profile exists.
	/// </summary>
	private void balanceListener(int balance) {
		if (me != null) {
			Locator.GetParseManager().SendMyTransactions(Locator.GetFinance().GetTransactions());
		}
	}
}
