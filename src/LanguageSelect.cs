/*
 * Popup that lists the available languages and saves a new choice at once. Start builds the list
 * from the localization's languages, marks the current one from settings, and routes each
 * selection change to settings. Closing removes the close listener and animates out toward the
 * bottom into Clear, which destroys the list and the popup.
 */
using com.brataren.init;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class LanguageSelect : PopUpBase, IPopUp
{

    public Button closeButton;

    UIList<Language> list;
    public RectTransform listView;

    private bool _isOpen = false;

    public void AnimateIn(Action onAnimationComplete = null)
    {
        _isOpen = true;
        AnimationFactory.AnimateInFromBottom(this.transform, onAnimationComplete);
    }

    public void AnimateOut(Action onAnimationComplete = null)
    {
        _isOpen = false;
        AnimationFactory.AnimateOutToBottom(this.transform, onAnimationComplete);
    }

    public void Clear()
    {
        list.Destroy();
        list = null;
        listView = null;
        PopupFactory.DestroyPopup(this);
    }

    public void Back()
    {
        if (this.IsOpen())
        {
            this.ClosePopUp();
            // Back also switches the controller to its previous popup, which the close button does
            // not.
            PopupController.Instance.SwitchPopUpHistory(PopupController.Instance.previousPopUp);
        }
    }

    public bool IsOpen()
    {
        return _isOpen;
    }

    void Start()
    {
        List<Language> languages = Locator.GetLocalization().GetAvailableLanguages();

        list = new UIList<Language>(true);
        list.BuildList(listView, languages, Resources.Load("UI/PopUp/HD/LanguageItem"), typeof(LanguageItem));
        // The current language is marked before onSelectedItemChange is assigned, so any change
        // notice from this initial mark has no handler.
        list.ToggleSelected(Locator.GetSettings().GetCurrentLanguage());
        list.onSelectedItemChange = OnSelectedItemChange;

        closeButton.onClick.AddListener(this.OnCloseClick);
    }

    private void OnSelectedItemChange(Language language)
    {
        Locator.GetSettings().SetCurrentLanguage(language);
    }

    private void OnCloseClick()
    {
        ClosePopUp();
    }

    private void ClosePopUp()
    {
        closeButton.onClick.RemoveAllListeners();
        AnimateOut(Clear);
    }
}
