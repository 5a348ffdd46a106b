/*
 * Renders one mail row. SetView stores the request and sets the header, body, icon and background
 * according to its type, and uses the sender's photo when one is available. Clicking the row's
 * Button toggles selectedGO, and GetSelected reads that object's active state, so selection lives
 * only in the view. ContainsData matches rows by requestId, and Clear drops the click listeners,
 * the data and the photo sprite.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MailBoxItem : MonoBehaviour, UIListItem<FacebookRequest> {
	public Text HeaderText;
	public Text SubText;
    private FacebookRequest _data;
    public Image friendPhoto;

    public GameObject selectedGO;
    public Image itemIcon;
    public Sprite askLifeSprite;
    public Sprite sendLifeSprite;

    public Sprite askForGateHelpSprite;
    public Sprite sendGateHelpSprite;
    public GameObject purpleBack;
    public GameObject greenBack;
    public GameObject gateBack;

    public FacebookRequest GetData() {
        return _data;
    }
	
	public void SetView (FacebookRequest data) {
        _data = data;
        var localization = Locator.GetLocalization();
        // The sender is looked up by fromId; each branch passes the sender's first name as the
        // argument to the localized content string.
        var friend = Locator.GetFacebookManager().GetFriend(data.fromId);
        // A request type other than these four leaves the text, icon and backgrounds as they were
        // before.
        switch (data.requestType) {
            case FacebookRequestType.ASK_FOR_LIFE:
                HeaderText.text = localization.GetString(Dict.UI_MAIL_ASKED_FOR_HELP_SUBJECT);
                SubText.text = localization.GetString(Dict.UI_MAIL_ASKED_FOR_HELP_CONTENT, new string[] { friend.GetFirstName() });
                itemIcon.sprite = askLifeSprite;

                itemIcon.SetNativeSize();
                // Exactly one background is active per type: green for asking for a life, purple
                // for a received life, and the gate background for both gate types.
                greenBack.SetActive(true);
                purpleBack.SetActive(false);
                gateBack.SetActive(false);
                break;
            case FacebookRequestType.SEND_LIFE:
                HeaderText.text = localization.GetString(Dict.UI_MAIL_RECEIVED_LIFE_SUBJECT);
                SubText.text = localization.GetString(Dict.UI_MAIL_RECEIVED_LIFE_CONTENT, new string[] { friend.GetFirstName() });
                itemIcon.sprite = sendLifeSprite;
                
                itemIcon.SetNativeSize();
                greenBack.SetActive(false);
                gateBack.SetActive(false);
                purpleBack.SetActive(true);
                break;
            case FacebookRequestType.ASK_FOR_GATE_HELP:
                HeaderText.text = localization.GetString(Dict.UI_MAIL_ASK_FOR_GATE_HELP_SUBJECT);
                SubText.text = localization.GetString(Dict.UI_MAIL_ASK_FOR_GATE_HELP_CONTENT, new string[] { friend.GetFirstName() });
                itemIcon.sprite = askForGateHelpSprite;
                itemIcon.SetNativeSize();
                greenBack.SetActive(false);
                purpleBack.SetActive(false);
                gateBack.SetActive(true);
                break;
            case FacebookRequestType.SEND_GATE_HELP:
                HeaderText.text = localization.GetString(Dict.UI_MAIL_SEND_GATE_HELP_SUBJECT);
                SubText.text = localization.GetString(Dict.UI_MAIL_SEND_GATE_HELP_CONTENT, new string[] { friend.GetFirstName() });
                itemIcon.sprite = sendGateHelpSprite;
                itemIcon.SetNativeSize();
                greenBack.SetActive(false);
                purpleBack.SetActive(false);
                gateBack.SetActive(true); 
                break;
        }
        // Without a picture, the previous photo sprite is kept rather than cleared.
        if (friend.GetPicture() != null) {
            // Trilinear filtering keeps downscaled profile photos smooth; the sprite covers the
            // whole texture with its pivot at the centre.
            friend.GetPicture().filterMode = FilterMode.Trilinear;       
            var frientPhotoSprite = Sprite.Create(friend.GetPicture(), new Rect(0, 0, friend.GetPicture().width, friend.GetPicture().height), new Vector2(0.5f, 0.5f));
            friendPhoto.sprite = frientPhotoSprite;
        }
	}

    public void AddListener(Action<FacebookRequest> onSelected) {
        
    }

    public void RemoveListener(Action<FacebookRequest> onSelected) {
        
	}

    public bool ContainsData(FacebookRequest selectedData) {
        // Compares ids, not references, so a fresh request object with the same id still matches
        // this row.
        return selectedData.requestId == _data.requestId;
	}

    public void SetSelected(bool value) {
        selectedGO.SetActive(value);
    }

    public bool GetSelected() {
        // activeInHierarchy also reads false when any parent of the row is inactive, even if
        // selectedGO itself is active.
        return selectedGO.activeInHierarchy;
    }

    public void Clear() {
		GetComponent<Button>().onClick.RemoveAllListeners();
		_data = null;
		friendPhoto.sprite = null;
	}
	
	void Start () {
		// Start wires the click toggle and begins with the row unselected.
		GetComponent<Button>().onClick.AddListener(OnClick);  
		SetSelected(false);   
	}

	void OnClick() {
		SetSelected(!GetSelected());
	}

	public void OnItemPointerDown() {
	}
	
	public void OnItemPointerUp() {
	}
}
