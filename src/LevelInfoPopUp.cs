/*
 * Pre-level popup. SetView fills the level header, move limit, goals, scoreboard, earned stars and
 * a price-sorted row of booster buttons, and picks a layout by whether any booster button was
 * made. The caller then sets callbacks, adds listeners and animates in; AddListeners needs SetView
 * first because the background button is fetched there. Cancel, back and background taps store the
 * cancel action and close into Clear. Play collects the selected booster types and, after the out
 * animation, hands them to the play action before clearing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class LevelInfoPopUp : PopUpBase, IPopUp {

	public GameObject PopUpPanel;
	public Button playButton;
	public Button CancelButton;

	public GoalView goalView;
	public Text moveText;
	public RectTransform boosterContainer;

	public FacebookScoreboard scoreboard;

	public PopUpLevelHeader LevelHeader;

	public LevelInfoStar[] starArray;
	public Text nextStarText;
	public GameObject stars;

	private bool _isOpen = false;
	private Action actionOnClose;
	/// <summary>
	/// Holds the buttons built by the last SetView; ClearBoosterButtons detaches and destroys them.
	/// </summary>
	private List<BoosterButton> boosterButtons;
	private Action<List<Boosters.BoosterType>> playAction;
	private Action cancelAction;
	private Button backgroundButton;
	public GameObject BackgroundGO;
    private Action facebookAction;

	public void AnimateIn(Action onCompleteAction = null)
	{
		AnimateIn (onCompleteAction, false);
	}

    public enum Layout
    {
        NoneBooster,
        HasBooster
    }

    public void AnimateOut(Action onCompleteAction = null)
	{
		_isOpen = false;

		AnimationFactory.DefaultPopUpAnimateOut(PopUpPanel, onCompleteAction);
	}

	public void Clear()
	{
		if(actionOnClose != null)
		{
			actionOnClose();
		}

		goalView.Clear ();
		ClearBoosterButtons ();
		scoreboard.Clear ();

		actionOnClose = null;
		playAction = null;
		cancelAction = null;

        backgroundButton = null;

        transform.SetParent(null);
		gameObject.SetActive(false);
	}

	private void ClearBoosterButtons()
	{
		if(boosterButtons == null)
		{
			return;
		}

		for(int i = 0; i < boosterButtons.Count; i++)
		{
			BoosterButton p = boosterButtons[i];
			p.GetComponent<Transform>().SetParent(null);
			GameObject.Destroy(p.gameObject);
		}

		boosterButtons.Clear();
	}

	public void Back()
	{
		if (IsOpen())
		{
			OnCancelClick();
		}
	}
	
	public bool IsOpen()
	{
		return _isOpen;
	}

	public void SetView(int levelId, LevelData levelData)
	{
		ClearBoosterButtons ();
		goalView.Clear ();

        backgroundButton = BackgroundGO.GetComponent<Button>();
        backgroundButton.interactable = false;

		Localization l = Locator.GetLocalization ();
		LevelHeader.SetView(l.GetString(Dict.UI_LEVEL), levelId.ToString());

		// A value of -1 leaves the move line hidden; any other value is shown in the localized
		// goal text.
		if(levelData.move != -1)
		{
			moveText.text = l.GetString(Dict.UI_GOAL_IN_NUMBER_MOVES, levelData.move.ToString());
			moveText.gameObject.SetActive(true);
		}
		else
		{
			moveText.gameObject.SetActive(false);
		}

		// The move text starts fully transparent and fades to alpha 1 in AnimateIn's completion,
		// over 0.2 s after a 0.3 s delay.
		Color c = moveText.color;
		c.a = 0;
		moveText.color = c;

		goalView.SetGoal (levelData.goal.modes);
		scoreboard.StartViewForLevel (levelId);
        
        LevelProgress progress = Locator.GetLevelProgress ();
        
		if(progress.HasCompleted(levelId))
        {
            stars.SetActive(true);
            int currentStar = progress.GetStars(levelId);
            // Star slots below the earned count show full; e.g. 2 stars earned with 3 slots gives
            // full, full, empty.
            for(int i = 0; i < starArray.Length; i++)
            {
                starArray[i].SetFull(i < currentStar);
            }
            
            // Below three stars, the next threshold is goal.stars indexed by the earned count:
            // with 1 star earned it shows goal.stars[1].
            if(currentStar < 3){
                nextStarText.gameObject.SetActive(true);
                nextStarText.text = l.GetString(Dict.UI_LEVEL_INFO_NEXT_STAR, new string[]{levelData.goal.stars[currentStar].ToString()});;
            }
            else
            {
                nextStarText.gameObject.SetActive(false);
            }
        }
        else
        {
            stars.SetActive(false);
        }
        


		boosterButtons = new List<BoosterButton>();
        bool hasBooster = false;

        Finance finance = Locator.GetFinance();
        List<BoosterSortStruct> list = new List<BoosterSortStruct>();
        foreach(Boosters.BoosterType type in levelData.boosts)
        {
            BoosterSortStruct bItem = new BoosterSortStruct();
            bItem.item = ItemMap.BoosterTypeToItem[type];
            bItem.type = type;
            bItem.itemPrice = finance.GetCost(bItem.item);
            
            list.Add(bItem);
        }

        // Sorts ascending by price, so the cheapest booster's button is created first.
        list.Sort(CompareBoosterItems);
        
        foreach(BoosterSortStruct bItem in list)
        {
            Boosters.BoosterType type = bItem.type;
            // None is no booster and gets no button in the popup.
            if(type == Boosters.BoosterType.None)
                continue;
            GameObject copy = Instantiate(Resources.Load("UI/PopUp/HD/BoosterButton"), Vector3.zero, Quaternion.identity) as GameObject;
            BoosterButton button = copy.GetComponent<BoosterButton>();
            button.SetSelected(false);
    
            // SetParent with false keeps the local values, and the scale is reset to one after
            // attaching.
            copy.transform.SetParent(boosterContainer, false);
            button.SetBoosterType(type, bItem.itemPrice);
            copy.transform.localScale = Vector2.one;

            boosterButtons.Add(button);
            hasBooster = true;
        }

        if (hasBooster) {
            GetComponent<LayoutSetter>().SetLayout(Layout.HasBooster.ToString());
        }
        else {
            GetComponent<LayoutSetter>().SetLayout(Layout.NoneBooster.ToString());
        }

    }

	private int CompareBoosterItems(BoosterSortStruct x, BoosterSortStruct y)
	{
		return x.itemPrice.CompareTo (y.itemPrice);
	}

	public void AnimateIn(Action onCompleteAction, bool reopen)
	{
		_isOpen = true;
		
		// Resets the rect to fill its parent with no offsets and unit scale before animating in.
		RectTransform trans = GetComponent<RectTransform>();
		trans.offsetMin = Vector2.zero;
		trans.offsetMax = Vector2.zero;
		
		
		trans.localScale = Vector2.one;
		
		AnimationFactory.DefaultPopUpAnimateIn(PopUpPanel, () => {
			if(onCompleteAction != null)
			{
				onCompleteAction();
			}

			// A reopen skips the goal animation; the move fade and enabling the background button
			// run either way.
			if(!reopen)
			{
				goalView.AnimateIn();
			}

			
			LeanTween.textAlpha(moveText.GetComponent<RectTransform>(), 1, 0.2f).setDelay(0.3f);

            // The background button stays non-interactable from SetView until the in animation
            // finishes, so an early tap cannot cancel.
            backgroundButton.interactable = true;
		});
	}

	public void ClosePopup()
	{
		RemoveListeners();
		AnimateOut(Clear);
	}

	public void RemoveListeners()
	{
		playButton.onClick.RemoveAllListeners();
		CancelButton.onClick.RemoveAllListeners();
		backgroundButton.onClick.RemoveAllListeners();
		scoreboard.onConnect.RemoveAllListeners ();
	}

	public void SetCallbacks(Action<List<Boosters.BoosterType>> playClickAction, Action cancelClickAction, Action onFacebookConnect)
	{
		playAction = playClickAction;
		cancelAction = cancelClickAction;

        facebookAction = onFacebookConnect;
	}

	private void OnCancelClick()
	{
		actionOnClose = cancelAction;
		ClosePopup ();
	}

	public void AddListeners()
	{
		playButton.onClick.AddListener (OnPlayClick);
		CancelButton.onClick.AddListener (OnCancelClick);
		backgroundButton.onClick.AddListener (OnCancelClick);
		
		scoreboard.onConnect.AddListener (OnFacebookConnected);
	}

	private void OnFacebookConnected()
	{
		if(facebookAction != null)
		{
			facebookAction();
		}
	}

	private void OnPlayClick()
	{
		// Listeners are removed first, so further taps during the out animation do nothing.
		RemoveListeners ();
		List<Boosters.BoosterType> selectedBoosters = new List<Boosters.BoosterType> ();

		if (boosterButtons.Count > 0) {
			for(int i = 0; i < boosterButtons.Count; i++)
			{
				if(boosterButtons[i].IsSelected())
				{
					selectedBoosters.Add (boosterButtons[i].GetBoosterType ());
				}
			}
		}

		// Without a play action nothing else happens: the listeners are already gone and the popup
		// stays open.
		if (playAction != null) {
			// actionOnClose is cleared so Clear does not also run the cancel action; Clear is
			// called directly after the play action instead of through ClosePopup.
			actionOnClose = null;
			AnimateOut(() => {
				playAction (selectedBoosters);
                Clear();
			});
		}
	}

	public void SetSelectedBoosters(List<Boosters.BoosterType> selectedBoosters)
	{
		// Selects exactly the buttons whose type is in the list and deselects the rest; a null
		// list leaves them unchanged.
		if (boosterButtons.Count > 0 && selectedBoosters != null) {
			for(int i = 0; i < boosterButtons.Count; i++)
			{
				boosterButtons[i].SetSelected(selectedBoosters.Contains(boosterButtons[i].GetBoosterType ()));
			}
		}
	}
    
}
