/*
 * A toggleable booster choice: a pointer click flips its selected state, shows one of two state
 * images, and then passes the button's booster type to the callback set by SetClick.
 * SetBoosterType must run before use, since it fills the price, the localized short description
 * and the icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class BoosterButton : MonoBehaviour, IPointerClickHandler {

	public GameObject DeSelectedImage;
	public GameObject SelectedImage;

	private Action<Boosters.BoosterType> onClick;
	public Text priceText;
	public Image boosterIcon;
	public Text descText;

	public Sprite bombsSprite;
	public Sprite moveSprite;

	private bool _selected = false;
	private Boosters.BoosterType type;

	public void OnPointerClick (PointerEventData eventData)
	{
		// Toggling happens before the callback, so the handler already sees the new state through
		// IsSelected.
		SetSelected (!_selected);

		if (onClick != null) {
			onClick(type);
		}
	}

	public bool IsSelected()
	{
		return _selected;
	}

	public void SetSelected(bool value)
	{
		_selected = value;
		SelectedImage.SetActive (_selected);
		DeSelectedImage.SetActive (!_selected);
	}
	
	public void SetClick(Action<Boosters.BoosterType> action)
	{
		onClick = action;
	}

	public Boosters.BoosterType GetBoosterType()
	{
		return this.type;
	}

	public void SetBoosterType(Boosters.BoosterType btype, int price)
	{
		type = btype;

		priceText.text = price.ToString ();
		descText.text = Locator.GetLocalization ().GetString (Boosters.BoosterUtils.GetShortBoosterDefinition (type));

		// Types other than these two keep whatever sprite the icon already had.
		switch(btype)
		{
		case Boosters.BoosterType.PlaceBombsBooster:
			boosterIcon.sprite = bombsSprite;
			break;
		case Boosters.BoosterType.AddMoves:
			boosterIcon.sprite = moveSprite;
			break;
		}
	}
}
