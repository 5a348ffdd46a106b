/*
 * Lists every booster type except None as rows built from a resource prefab inside a vertical
 * list, in a pop-up that animates in and out through the shared animation factory. SetView must
 * run before SetCallBacks, because SetView fetches the background button that SetCallBacks wires.
 * The back button and the background both close it: listeners are removed, the panel animates out,
 * then Clear destroys the rows, runs the close callback once and hands the pop-up to the factory
 * for destruction.
 */
using System;
using System.Collections.Generic;
using UIExtensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BoosterInfoPopUp: PopUpBase, IPopUp
{

	public GameObject BackgroundGO;
	public GameObject PopUpPanel;
	public Button backButton;
	private Button backgroundButton;
	private List<RectTransform> boostItems;
	private UnityAction closeAction;
	public RectTransform verticalListTransform;

	public void AnimateIn( Action onCompleteAction = null )
	{
		AnimationFactory.DefaultPopUpAnimateIn( PopUpPanel, onCompleteAction );
	}

	public void AnimateOut( Action onCompleteAction = null )
	{
		AnimationFactory.DefaultPopUpAnimateOut( PopUpPanel, onCompleteAction );
	}

	public void Clear()
	{
		// boostItems is the list SetView built; each row is detached before Destroy because
		// Destroy only takes effect at the end of the frame.
		for( int i = 0; i < this.boostItems.Count; i++ )
		{
			this.boostItems[ i ].SetParent( null );
			UnityEngine.Object.Destroy( this.boostItems[ i ].gameObject );
		}
		this.boostItems.Clear();
		this.boostItems = null;
		if( this.closeAction != null )
		{
			this.closeAction();
		}
		this.closeAction = null;
		this.backgroundButton = null;
		this.transform.SetParent( null );
		PopupFactory.DestroyPopup( this );
	}

	public void Back()
	{
	}

	public bool IsOpen()
	{
		return this.gameObject.activeInHierarchy;
	}

	public void SetView()
	{
		backgroundButton = BackgroundGO.GetComponent<Button>();

		// The enum values are copied into a typed array so each entry can be compared with None by
		// index.
		Array boosterTypesArray = Enum.GetValues( typeof( Boosters.BoosterType ) );
		Boosters.BoosterType[] boosterTypes = new Boosters.BoosterType[ boosterTypesArray.Length ];
		int index = 0;
		foreach( Boosters.BoosterType boosterType in boosterTypesArray )
		{
			boosterTypes[ index ] = boosterType;
			index++;
		}
		this.boostItems = new List<RectTransform>();
		for( int i = 0; i < boosterTypes.Length; i++ )
		{
			if( boosterTypes[ i ] == Boosters.BoosterType.None )
			{
				continue;
			}
			this.AddBoosterItem(boosterTypes[i]);
		}
	}

	private void AddBoosterItem( Boosters.BoosterType type )
	{
		GameObject obj = UnityEngine.Object.Instantiate( Resources.Load( "UI/PopUp/HD/BoosterItem" ), default( Vector3 ), Quaternion.identity ) as GameObject;
		RectTransform rectTransform = obj.GetComponent<RectTransform>();
		BoosterInfoItem i = obj.GetComponent<BoosterInfoItem>();

		i.SetView( type);

		rectTransform.SetParent( this.verticalListTransform );
		// The list height is the row's min height times the current child count, so after the
		// third row with a min height of 80 it becomes 240.
		this.verticalListTransform.SetHeight( obj.GetComponent<LayoutElement>().minHeight * this.verticalListTransform.childCount );
		this.boostItems.Add( rectTransform );
	}

	public void SetCallBacks( UnityAction onCloseAction )
	{
		this.closeAction = onCloseAction;
		this.backButton.onClick.AddListener( new UnityAction( this.OnCloseClick ) );
		this.backgroundButton.onClick.AddListener( new UnityAction( this.OnCloseClick ) );
	}

	private void OnCloseClick()
	{
		this.ClosePopup();
	}

	private void ClosePopup()
	{
		this.backButton.onClick.RemoveAllListeners();
		this.backgroundButton.onClick.RemoveAllListeners();
		this.AnimateOut(new Action(this.Clear));
	}

	string IPopUp.GetPopupName()
	{
		return GetPopupName();
	}

	void IPopUp.SetPopupName( string value )
	{
		SetPopupName(value);
	}
}
