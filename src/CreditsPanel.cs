/*
 * Shows a full-screen credits popup. show() sets the label text, places the label below the
 * visible area and fades the background in, and Update then scrolls the label upward each frame.
 * Clear and onClose close the popup by hiding the object, detaching it and passing it to
 * PopupFactory.DestroyPopup. Back does the same only while the popup is open, and then asks
 * PopupController to return to the previous popup. AnimateIn and AnimateOut do nothing here.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsPanel : PopUpBase, IPopUp {

	public Image bg;
	public Text label;
	private Vector3 labelPos;
	private bool _isOpen = false;

	private string credits = "\n1010! World\nA puzzle game by Northwind Studio\n\n\nGAME & LEVEL DESIGN\nAlex Rowan\n\nPRODUCER\nBrian Hale\n\nEXECUTIVE PRODUCERS\nChris Dalton\nDaniel Frost\n\nART\nEmma Lane\nFiona Marsh\nGeorge Pike\nHannah Reed\n\nPROGRAMMING\nIvan J. Stone\nAlex Rowan\nJack Turner\nKevin Wells\n\nMARKETING\nLiam Carter\n\nAUDIO DESIGN\nMark Fisher\u00A0\n\nQA\nNora Price\nGeorge Pike\n\nCUSTOMER SUPPORT\nNora Price\n\nDELICIOUS FOOD\nOlivia Grant\n\n\n\nSPECIAL THANKS TO\nMillions of 1010! players\nPaula Brooks\nQuinn Harper\nR. Sam Ellis\nTom Barker\nVera Jo Fisher\nOur families\n&\nLoved ones\n\n\n\nNorthwind Studio 2014\nhttp://northwind.example\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\nTouch the screen to return to main menu.\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The speed is 10% of screen height per second, so on a 1080-pixel screen the label rises
		// 108 pixels each second; labelPos keeps growing for as long as the object is active.
		labelPos.y += Screen.height * Time.deltaTime * 0.1f;
		label.rectTransform.anchoredPosition = labelPos;

	}

	public void AnimateIn(System.Action onCompleteAction = null)
	{

	}

	public void AnimateOut(System.Action onCompleteAction = null)
	{
	}
	
	public void Clear() 
	{
		_isOpen = false;
		gameObject.SetActive(false);
		this.transform.SetParent(null);
		PopupFactory.DestroyPopup(this);
	}
	
	public void Back()
	{
		if(IsOpen())
		{
			Clear();
			PopupController.Instance.SwitchPopUpHistory(PopupController.Instance.previousPopUp);
		}		
	}
	
	public bool IsOpen()
	{
		return _isOpen;
	}
	
	public void onClose()
	{
		Clear();
	}
	
	public void show() 
	{
		_isOpen = true;
		label.text = credits;
		// The starting y is minus half the screen height minus half the label height. For example,
		// a 1000-pixel screen and a 4000-pixel label give -2500.
		labelPos = new Vector2(0, -1 * (Screen.height * 0.5f + label.preferredHeight * 0.5f));
		label.rectTransform.anchoredPosition = labelPos;
		bg.color = new Color(0, 0, 0, 0);

		LeanTween.alpha(bg.rectTransform, 1, 0.35f);
		gameObject.SetActive(true);
	}

	string IPopUp.GetPopupName ()
	{
		return GetPopupName ();
	}

	void IPopUp.SetPopupName (string value)
	{
		SetPopupName (value);
	}
}
