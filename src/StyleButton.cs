/*
 * A Button subclass that forwards pointer and selection changes to an IButtonStyle obtained from
 * ButtonStyleManager. Until SetStyle runs, every hook skips the style. On enable, a selected
 * button gets OnSelect, and any other gets Init, which restores the released look.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using com.brataren.audio;

public class StyleButton : Button
{
	private bool _selected;

	private IButtonStyle buttonStyle;
    private Dictionary<string, GameObject> viewObjects;

    public void SetStyle(Type buttonStyleType, Dictionary<string, GameObject> viewObjectsDict)
    {
        viewObjects = viewObjectsDict;

        buttonStyle = ButtonStyleManager.GetStyle(buttonStyleType);
        buttonStyle.Init(gameObject, viewObjects);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (buttonStyle != null)
        {
            if (_selected)
            {
                buttonStyle.OnSelect(transform, viewObjects);
            }
            else
            {
                buttonStyle.Init(gameObject, viewObjects);
            }
        }
    }

    private void CheckSelection()
    {
        if (_selected)
        {
            buttonStyle.OnSelect(transform, viewObjects);
        }
        else
        {
            buttonStyle.OnDeselect(transform, viewObjects);
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // The base Button handling runs first, then the style animates.
        base.OnPointerDown(eventData);

        if (buttonStyle != null)
        {
            buttonStyle.OnPointerDown(transform, viewObjects, eventData);
        }
    }    
    
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);        
        if (buttonStyle != null)
        {
            buttonStyle.OnPointerUp(transform, viewObjects, eventData);
        }
    }
	
	/// <summary>
	/// The flag is stored even without a style; OnSelect or OnDeselect runs only once a style
	/// exists, and OnEnable applies OnSelect for a stored true.
	/// </summary>
	public void SetSelection(bool value)
	{
		_selected = value;
		
		if (buttonStyle != null)
		{
			CheckSelection();
		}
	}

	public bool GetSelection(){
		return _selected;
	}

    protected override void OnDestroy()
    {
        if (viewObjects != null)
        {
            // This is the same dictionary instance passed to SetStyle, so the caller's dictionary
            // is emptied too.
            viewObjects.Clear();
        }
        viewObjects = null;
        buttonStyle = null;
        base.OnDestroy();
    }
}
