/*
 * Stands in for the Facebook connection with fixed data and no network calls. Login state is a
 * flag, people are built locally, request lists come back empty, and several actions do nothing.
 * Events go to a single registered listener, so login, logout and request sends notify it
 * synchronously when one is set. Start creates a GameObject carrying FacebookPictureUtil and keeps
 * that component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal partial class MockFacebookProvider : FacebookManager, Provider {
    
    /// <summary>
    /// Only one listener is held; adding another replaces it.
    /// </summary>
    private Action<FacebookEvent> mockListener;
    private FacebookPictureUtil pictureUtil;
    /// <summary>
    /// Public, so outside code can also change the login state without raising any event.
    /// </summary>
    public bool logged;

    public void Start()
    {
        GameObject go = new GameObject();
        go.name = "FacebookPictureUtil";
        pictureUtil = go.AddComponent<FacebookPictureUtil>();
    }
    
    public string GetAppId()
    {
        return "FacebookAppId";
    }
    
    public void Destroy(){}
    
    public bool IsLoggedIn()
    {
        return this.logged;
    }
    
    public void Login()
    {
        this.logged = true;
        
        // The listener is optional; without one, Login only sets the flag.
        if (mockListener != null) { mockListener(FacebookEvent.LOGIN_SUCCESSFUL); }
    }

    /// <summary>
    /// This callback overload neither changes the login flag nor calls the callback.
    /// </summary>
    public void Login(Action<FacebookEvent> callback)
    {
    }

    public void Logout()
    {
        this.logged = false;
        
        if (mockListener != null) { mockListener(FacebookEvent.LOGOUT); }
    }

    public void SendLifeToFriends(List<string> to)
    {
        if (mockListener != null) { mockListener(FacebookEvent.REQUEST_SENT_SUCCESSFUL); }
    }
    
    public void AskForLifeFromFriends()
    {
        if (mockListener != null) { mockListener(FacebookEvent.REQUEST_SENT_SUCCESSFUL); }
    }

    public void AskForLifeFromFriends(Action<FacebookEvent> callback)
    {
    }

    public void AskForLifeFromFriendsTemp(Action<bool> callback) {
    }

    public void SendGateHelpToFriends(List<string> to)
    {
        if (mockListener != null) { mockListener(FacebookEvent.REQUEST_SENT_SUCCESSFUL); }
    }

    public void AskForGateHelpFromFriends(Action<FacebookEvent> callback)
    {
    }

    public void PostFeedStory(int level, int score, int stars)
    {
    }
    
    /// <summary>
    /// Returns a new person with the same fixed id and name on each call, carrying FacebookPerson's
    /// blank default picture.
    /// </summary>
    public IFacebookPerson GetMe()
    {
        FacebookData.FacebookPersonData meData = new FacebookData.FacebookPersonData();
        meData.id = "100000000000001";
        meData.first_name = "Alice";
        meData.installed = true;
        FacebookData.FacebookPictureData picture = new FacebookData.FacebookPictureData();
        picture.data = new FacebookData.PictureData();
        picture.data.is_silhouette = false;
        picture.data.url = this.GetURL();
        picture.data.width = 100;
        picture.data.height = 100;
        
        meData.picture = picture;
        return new FacebookPerson(meData.first_name, meData.id);
    }

    /// <summary>
    /// The id argument is ignored; every call returns a person with one fixed id, which differs
    /// from GetMe's id.
    /// </summary>
    public IFacebookPerson GetFriend(string id)
    {
        FacebookData.FacebookPersonData data = new FacebookData.FacebookPersonData();
        data.id = "10000000000000000003";
        data.first_name = "Alice";
        data.installed = true;
        FacebookData.FacebookPictureData picture = new FacebookData.FacebookPictureData();
        picture.data = new FacebookData.PictureData();
        picture.data.is_silhouette = false;
        picture.data.url = this.GetURL();
        picture.data.width = 100;
        picture.data.height = 100;
        
        data.picture = picture;
        return new FacebookPerson(data.first_name, data.id);
    }

    public List<IFacebookPerson> GetFriends()
    {
        List<IFacebookPerson> iFacebookPersons = new List<IFacebookPerson>();

        // The loop runs once, giving a single friend whose id is "0".
        for (int i = 0; i < 1; i++) {
            FacebookData.FacebookPersonData data = new FacebookData.FacebookPersonData();
            data.id = i.ToString();
            data.first_name = "Alice";
            data.installed = true;

            FacebookData.FacebookPictureData picture = new FacebookData.FacebookPictureData();
            picture.data = new FacebookData.PictureData();
            picture.data.is_silhouette = false;
            picture.data.url = this.GetURL();
            picture.data.width = 100;
            picture.data.height = 100;

            data.picture = picture;
            iFacebookPersons.Add(new FacebookPerson(data.first_name, data.id));
        }



        return iFacebookPersons;
    }

    string GetURL()
    {
        return "https://profile-pictures.example/s100x100/sample_profile.jpg";
    }

    /// <summary>
    /// Each request query returns a new empty list, so callers never see pending requests.
    /// </summary>
    public List<FacebookRequest> GetSentSendLifeRequests()
    {
        return new List<FacebookRequest>();
    }

    public List<FacebookRequest> GetAllReceivedRequests() {
        return new List<FacebookRequest>();
    }

    public List<FacebookRequest> GetReceivedAskForLifeRequests()
    {
        return new List<FacebookRequest>();
    }

    /// <summary>
    /// Consuming requests has no effect and never invokes a callback.
    /// </summary>
    public void ConsumeReceivedRequests(List<FacebookRequest> requests)
    {
    }

    public void ConsumeReceivedRequests(List<FacebookRequest> requests, Action<FacebookEvent> callback)
    {
    }

    public void ConsumeReceivedAskForLifeRequest(FacebookRequest request)
    {
    }

    public void ConsumeReceivedSendLifeRequest(Action successAction, Action failureAction, FacebookRequest request)
    {
    }

    public void AddFacebookListener(Action<FacebookEvent> listener)
    {
        this.mockListener = listener;
    }

    /// <summary>
    /// Clears the listener whatever argument is passed, even if it is not the one registered.
    /// </summary>
    public void RemoveFacebookListener(Action<FacebookEvent> listener)
    {
        this.mockListener = null;
    }
}
