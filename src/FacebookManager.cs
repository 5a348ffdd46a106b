/*
 * Facebook service contract, built on Provider: it covers login and logout, sending friends lives
 * and gate help or asking them for it, reading the player and friends as IFacebookPerson, and
 * posting a feed story. Outcomes come back as FacebookEvent values, either through per-call
 * callbacks or through listeners added and removed on the manager.
 */
using System.Collections.Generic;
using System;

interface FacebookManager : Provider {

	string GetAppId();

	bool IsLoggedIn();
	
	void Login(Action<FacebookEvent> callback);
	
	void Logout();

	/// <summary>
	/// When called with no argument, the recipient list is null.
	/// </summary>
	void SendLifeToFriends(List<string> to = null);
	
	void AskForLifeFromFriends(Action<FacebookEvent> callback);
	
	void SendGateHelpToFriends(List<string> to = null);
	
	void AskForGateHelpFromFriends(Action<FacebookEvent> callback);
	
	void PostFeedStory(int level, int score, int stars);
	
	IFacebookPerson GetMe();

	IFacebookPerson GetFriend(string id);

	List<IFacebookPerson> GetFriends();

	List<FacebookRequest> GetAllReceivedRequests();

	/// <summary>
	/// Consumes the given requests, such as those returned by GetAllReceivedRequests, and reports
	/// the outcome through the callback.
	/// </summary>
	void ConsumeReceivedRequests(List<FacebookRequest> requests, Action<FacebookEvent> callback);

	void AddFacebookListener(Action<FacebookEvent> listener);
	
	void RemoveFacebookListener(Action<FacebookEvent> listener);
}
