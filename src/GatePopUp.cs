/*
 * Shows a gate that blocks further levels and offers two ways past it: paying a fixed cost or
 * asking friends. SetView fills the heading, price, star progress and up to three helper-friend
 * pictures, and SetCallBacks stores the outcome actions and wires the buttons. Every button path
 * closes through ClosePopup, which strips the listeners and animates out into Clear. Clear runs
 * whichever action was last stored in actionOnClose, then detaches and hides the popup.
 */
using UnityEngine;
using com.brataren.gating;
using UnityEngine.UI;
using System;
using com.brataren.gating.gatingrequirement;
using System.Collections.Generic;

public class GatePopUp : PopUpBase, IPopUp {

	public GameObject PopUpPanel;
	public Button buyButton;
	public Button askFriendButton;
	public Button closeButton;

	public DropShadowText starNumberText;
	public DropShadowText gatePriceText;


	private bool _isOpen = false;
	private Action actionOnClose;
	private int _currentgateLevel;

	private Action onBuyAction;
	private Action onAskFriendsAction;
    public Image[] friendImages;
	public Text headingText;

	public void AnimateIn(Action onCompleteAction = null)
	{
		_isOpen = true;
		AnimationFactory.DefaultPopUpAnimateIn(PopUpPanel, () => {
			if(onCompleteAction != null)
			{
				onCompleteAction();
			}
		});
	}
	
	public void AnimateOut(Action onCompleteAction = null)
	{
		_isOpen = false;
		RectTransform trans = GetComponent<RectTransform>();

		trans.offsetMin = Vector2.zero;
		trans.offsetMax = Vector2.zero;
		
		trans.localScale = Vector2.one;
		
		AnimationFactory.DefaultPopUpAnimateOut(PopUpPanel, () => {
			if(onCompleteAction != null)
			{
				onCompleteAction();
			}
			
			trans.localScale = Vector3.one;
		});
	}


	public void SetView(int levelId)
	{
		_currentgateLevel = levelId;


		FacebookManager fbManager = Locator.GetFacebookManager();
		Localization loc = Locator.GetLocalization();
		Gating gating = Locator.GetGating();
		
		string gateNameKey = gating.GetGateNameKey (levelId);

		// The gate name key is upper-cased and parsed as a Dict member name; Enum.Parse throws if
		// no member matches.
		string gateName = loc.GetString ((Dict)Enum.Parse (typeof(Dict), gateNameKey.ToUpper ()));
		headingText.text = loc.GetString (Dict.UI_GATE_POPUP_HEADER, new string[]{ gateName });

		gatePriceText.text = Locator.GetFinance ().GetCost (Item.GATE_UNLOCK).ToString ();

		GatingRequirement requirementStar = gating.GetRequirement(GateRequirementType.Star);

		// Shown as provided over required, e.g. 7 provided of 20 required reads "7/20".
		starNumberText.text = requirementStar.GetProvided().ToString() + "/" + requirementStar.GetRequired().ToString();


		List<IFacebookPerson> helperFriends = gating.GetCurrentHelperFriends ();
        int helperFriendCount = helperFriends.Count;
        // There are exactly three slots: friends beyond the third are not shown, and unused slots
        // are hidden. A friend whose picture is null leaves that slot's previous sprite and
        // enabled state unchanged.
        for (int i = 0; i < 3; i++) {
			if(i < helperFriendCount)
			{
				Texture2D picture = fbManager.GetFriend(helperFriends[i].GetId()).GetPicture();
				if(picture != null)
				{
					picture.filterMode = FilterMode.Trilinear;
					// The pivot passed here is normalized, at the picture's centre.
					Sprite result = Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), 
					                              new Vector2(0.5f, 0.5f));
					
					friendImages[i].sprite = result;
                    friendImages[i].enabled = true;

				}
			}
			else
			{
                friendImages[i].enabled = false;
			}

        }
    }
    public void SetCallBacks(Action buyCallback, Action askFriendCallback)
    {
        this.onBuyAction = buyCallback;
        this.onAskFriendsAction = askFriendCallback;

        AddListeners();

    }

    public void Clear()
    {
        if (actionOnClose != null)
        {
            actionOnClose();
        }

        actionOnClose = null;
        transform.SetParent(null);
        gameObject.SetActive(false);
    }

    public void Back()
    {
        // Back is ignored while a loading popup is shown or once this popup has started closing.
        if (IsOpen() && !PopupController.Instance.IsLoadingOpen())
        {
            ClosePopup();
        }
    }

    public bool IsOpen()
    {
        return _isOpen;
    }

    private void ClosePopup()
    {
        RemoveListeners();
        // Clear runs only after the out animation finishes, so actionOnClose is read at that
        // point, not when closing starts.
        AnimateOut(Clear);
    }

    private void RemoveListeners()
    {
        buyButton.onClick.RemoveAllListeners();
        askFriendButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
    }

    private void AddListeners()
    {
        buyButton.onClick.AddListener(OnBuyClick);
        askFriendButton.onClick.AddListener(OnAskFriends);
        closeButton.onClick.AddListener(OnCloseClick);
    }
    
    private void OnBuyClick()
    {
		// The balance is checked first; with too little, the store opens instead of a purchase
		// attempt.
		bool canAfford = Locator.GetFinance ().HasBalanceFor (Item.GATE_UNLOCK);

		if (canAfford) {

			// Purchase takes a success callback and a failure callback. Only success requests the
			// gate open and keeps the buy action for Clear, while failure clears it and shows an
			// error popup.
			Locator.GetFinance().Purchase(Item.GATE_UNLOCK, 
			                              () => {

				Locator.GetGating().RequestOpenGate(_currentgateLevel, GateUnlockMethod.PAYMENT);
				actionOnClose = onBuyAction;
				ClosePopup();

			}, 
			                              () => {
				
				actionOnClose = null;
				ClosePopup();
				PopupController.Instance.OpenErrorPopUp(PopupController.Instance.CloseBackGroundWithMapNotify);
			});
			
		} else {
			
			actionOnClose = null;
			ClosePopup();
			
			PopupController.Instance.OpenStore(PopupController.Instance.CloseBackGroundWithMapNotify);
		}
    }

    private void OnAskFriends()
    {
        FacebookManager manager = Locator.GetFacebookManager();

        // Asking friends needs a Facebook login; without one, the popup closes without the ask
        // action and a connect popup opens.
        if (manager.IsLoggedIn())
        {
            actionOnClose = onAskFriendsAction;
            Locator.GetGating().RequestGateHelpFromFriends();
            ClosePopup();
        }
        else
        {
            actionOnClose = null;
            ClosePopup();
           	PopupController.Instance.OpenFacebookConnect(PopupController.Instance.CloseBackGroundWithMapNotify, null);
            
        }
    }

    private void OnCloseClick()
    {
        // The close button runs the controller's background-close notification in place of either
        // stored callback.
        actionOnClose = PopupController.Instance.CloseBackGroundWithMapNotify;
        ClosePopup();
    }
}
