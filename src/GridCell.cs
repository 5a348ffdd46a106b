/*
 * A clickable grid cell that shows its integer type as a GridType name and a highlight colour. It
 * passes pointer clicks, with the pointer's screen position and itself, to whatever delegate is
 * subscribed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GridCell : MonoBehaviour {

    public delegate void OnGridCellClick(Vector2 position, GridCell cell);
	public OnGridCellClick onGridCellClick;

	public Text textField;
	public Sprite emptySprite;

    private int _typeValue;
	private bool isInteractable = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public int TypeValue
    {
        get
        {

            return _typeValue;
        }
        set
        {
            _typeValue = value;
            // Enum.GetName returns null for a value that matches no GridType member.
            textField.text = Enum.GetName(typeof(GridType), (GridType)_typeValue);
            // Zero is drawn in the deselect grey and any other value in the select white. For
            // example, 3 shows the name of GridType 3 on white.
            GetComponent<Image>().color = (_typeValue == 0) ?
                LevelEditorConstants.GridCellDeselectColor :
                LevelEditorConstants.GridCellSelectColor;
        }
    }

    /// <summary>
    /// Nothing happens when the event is not a pointer event, when there is no subscriber, or when
    /// SetInteractable(false) was called.
    /// </summary>
    public void OnCellClick(BaseEventData baseEventData)
    {
        PointerEventData pointerData = baseEventData as PointerEventData;
        if (onGridCellClick != null && pointerData != null && isInteractable)
        {
            onGridCellClick(pointerData.position, this); 
        }
    }

    /// <summary>
    /// Method form of the TypeValue setter, so the text and colour are updated in the same way.
    /// </summary>
    public void SetTypeValue(int value)
    {
        TypeValue = value;
    }

    public void SetInteractable(bool value)
    {
        isInteractable = value;
    }
}
