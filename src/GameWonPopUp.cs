/*
 * Shows the level-won result: victory text, score, level scoreboard, a rainbow that fills in, and
 * a row of stars that open and then fill or empty according to the stars earned. Init must run
 * first, gathering the child stars sorted by sequence id and zeroing the rainbow, and SetTexts
 * must follow because it marks stars in that list. Once the star sequence is scheduled through,
 * the listed objects are statically batched under the batch root. OK and Retry pick the close
 * callback, remove listeners and animate out; Clear then resets history, runs the callback once
 * and deactivates the object.
 */
using System;
using System.Collections.Generic;
using UIExtensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameWonPopUp : PopUpBase, IPopUp
{
    public Button OkButton;
    public GameObject PopUpPanel;
    public Button RetryButton;
    public Text ScoreTextfied;
    public Button shareButton;
    public Text VictoryTextField;
    private List<GameWonStar> starsList;
    private int starsWon;
    public FacebookScoreboard scoreboard;
    public Image[] rainbowImages;
    public GameObject headerRabbit;

    public GameObject[] batchGameObjects;
    public GameObject batchRoot;

    private int _levelId;
    private int _score;
    private int _star;

    public UnityAction actionOnClose;
    private UnityAction okClickAction;

    private UnityAction retryClickAction;

    private bool _isOpen;

    private void Start()
    {
        UpdateTextFields();
    }

    public void Init()
    {
        // Stars are sorted by sequenceId so list positions 0, 1 and 2 match the indices SetTexts
        // marks as won.
        starsList = new List<GameWonStar>(GetComponentsInChildren<GameWonStar>());
        starsList.Sort(delegate(GameWonStar p1, GameWonStar p2)
        {
            return p1.sequenceId.CompareTo(p2.sequenceId);
        }
        );
        foreach (GameWonStar current in starsList)
        {
            current.Init();
        }
        for (int i = 0; i < this.rainbowImages.Length; i++)
        {
            Image image = this.rainbowImages[ i ];
            image.fillAmount = 0f;
        }
    }

    private void UpdateTextFields()
    {
        Localization localization = Locator.GetLocalization();
        VictoryTextField.text = localization.GetString(Dict.UI_GAMEWON_VICTORY);
    }

    public void AnimateIn(Action onCompleteAction = null)
    {
        _isOpen = true;
        RectTransform trans = GetComponent<RectTransform>();
        trans.offsetMin = Vector2.zero;
        trans.offsetMax = Vector2.zero;
        trans.localScale = Vector2.one;
        AnimationFactory.DefaultPopUpAnimateIn(this.PopUpPanel, delegate
        {
            this.AnimateInRaninbow();
            this.AnimateStarsIn();
        });
    }

    private void AnimateInRaninbow()
    {
        for (int i = 0; i < this.rainbowImages.Length; i++)
        {
            Image image = this.rainbowImages[ i ];
            image.fillAmount = 0f;
            // Each rainbow band fills from 0 to 1 over 0.32 s, starting 0.05 s after the previous
            // one, so with three bands the last begins at 0.4 s.
            LeanTween.value(image.gameObject, delegate(float value)
            {
                image.fillAmount = value;
            } , 0f, 1f, 0.32f).setDelay( 0.3f + i * 0.05f );
        }
        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_RAINBOW_2);
    }

    /// <summary>
    /// All stars open 0.1 s apart, then each is filled or emptied after an extra
    /// GAMEWON_FULLSTARS_DELAY, so delay ends as the total sequence time.
    /// </summary>
    private void AnimateStarsIn()
    {
        float delay = 0f;
        foreach (GameWonStar star in this.starsList)
        {
            delay += 0.1f;
            star.Open(delay);
        }
        foreach (GameWonStar star in this.starsList)
        {
            // With three stars opened by 0.3 s and a fill delay of D, the fills start at 0.3 + D,
            // 0.3 + 2D and 0.3 + 3D.
            delay += UIConstant.GAMEWON_FULLSTARS_DELAY;
            if (star.isWon)
            {
                star.Fill(delay);
            }
            else
            {
                star.Empty(delay);
            }
        }
        // The batching callback fires when the last star's fill or empty starts, not when it ends.
        LeanTween.delayedCall(delay, new System.Action(OnInAnimationEnd));
    }

    void OnInAnimationEnd()
    {
        // Static batching merges the listed meshes under batchRoot, so those objects should not be
        // moved afterwards.
        StaticBatchingUtility.Combine(batchGameObjects, batchRoot);
    }

    public void AnimateOut(Action onCompleteAction = null)
    {
        _isOpen = false;
        AnimationFactory.DefaultPopUpAnimateOut(this.PopUpPanel, onCompleteAction);
    }

    public void SetCallBacks(UnityAction okCallback, UnityAction retryCallback)
    {
        this.okClickAction = okCallback;
        this.retryClickAction = retryCallback;
        AddListeners();
    }

    public void SetTexts(int score, int star, int levelId)
    {
        this._levelId = levelId;
        this._score = score;
        this._star = star;
        scoreboard.StartViewForLevel(levelId);
        this.ScoreTextfied.text = score.ToString();
        // The share button grows to fit the score text plus 100 units of padding but never
        // shrinks; a text 180 wide needs 280.
        float width = this.ScoreTextfied.preferredWidth + 100f;
        RectTransform shareButtonTransform = shareButton.GetComponent<RectTransform>();
        if(shareButtonTransform.GetWidth() < width)
        {
            shareButtonTransform.SetWidth(width);
        }
        // Two stars mark positions 0 and 2 rather than 0 and 1, and any other star count marks
        // none here.
        switch (star)
        {
            case 1:
                starsList[0].isWon = true;
                break;
            case 2:
                starsList[0].isWon = true;
                starsList[2].isWon = true;
                break;
            case 3:
                starsList[0].isWon = true;
                starsList[1].isWon = true;
                starsList[2].isWon = true;
                break;
        }
    }

    private void AddListeners()
    {
        OkButton.onClick.AddListener(OnOkClick);
        RetryButton.onClick.AddListener(OnRetryClick);
        shareButton.onClick.AddListener(OnShareButtonClick);
    }

    private void OnRetryClick()
    {
        actionOnClose = retryClickAction;
        ClosePopup();
    }

    private void OnOkClick()
    {
        actionOnClose = okClickAction;
        ClosePopup();
    }

    private void OnShareButtonClick()
    {
    	// The share posts the level, score and stars saved by SetTexts.
    	Locator.GetFacebookManager().PostFeedStory(this._levelId, this._score, this._star );
    }

    public void RemoveListeners()
    {
        shareButton.onClick.RemoveAllListeners();
        OkButton.onClick.RemoveAllListeners();
        RetryButton.onClick.RemoveAllListeners();
    }

    private void ClosePopup()
    {
        RemoveListeners();
        AnimateOut(Clear);
    }

    public void Clear()
    {
        PopupController.Instance.SwitchPopUpHistory(null);
        if (actionOnClose != null)
        {
            actionOnClose();
            actionOnClose = null;
        }
        this.okClickAction = null;
        this.retryClickAction = null;
        // The stars list is dropped here, so Init must run again before SetTexts if the pop-up is
        // reused.
        if (this.starsList != null)
        {
            this.starsList.Clear();
            this.starsList = null;
        }
        this.transform.SetParent( null );
        this.gameObject.SetActive( false );
    }

    public void Back()
    {
        if (IsOpen() && !PopupController.Instance.IsLoadingOpen())
        {
            OnOkClick();
        }
    }

    public bool IsOpen()
    {
        return _isOpen;
    }

    string IPopUp.GetPopupName()
    {
        return GetPopupName();
    }

    void IPopUp.SetPopupName(string value)
    {
        SetPopupName(value);
    }
}
