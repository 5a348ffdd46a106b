/*
 * Gives a StyleButton its pressed and released look. Pointer down fades the down image in and the
 * normal image out, drops the icon and fades the shadow; pointer up reverses each tween. Views are
 * read by key, so the dictionary must hold DownImage, NormalImage, Icon and Shadow.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class StateButtonStyle : IButtonStyle
{
    public void Init(GameObject gameObject, Dictionary<string, GameObject> viewObjects)
    {
        // Hides the down image so the button starts, or restarts on enable, in its released look.
        CanvasRenderer ren = viewObjects["DownImage"].GetComponent<CanvasRenderer>();
        if (ren != null)
        {        
            ren.SetAlpha(0f);
        }
    }
    
    public void OnPointerDown(Transform transform, Dictionary<string, GameObject> viewObjects, PointerEventData  eventData)
    {
        CanvasRenderer down = viewObjects["DownImage"].GetComponent<CanvasRenderer>();
        CanvasRenderer normal = viewObjects["NormalImage"].GetComponent<CanvasRenderer>();

		// The down image is reset to transparent before fading in, so each press starts from alpha
		// 0 even if a release fade was still running.
		if (down != null)
		{        
			down.SetAlpha(0f);
		}

		LeanTween.value(viewObjects["DownImage"], down.SetAlpha, 0f, 1, .2f);
		LeanTween.value(viewObjects["NormalImage"], normal.SetAlpha, normal.GetAlpha(), 0, .2f);

		// The icon drops to local y -1.4 in 0.1 seconds; release moves it back to 0.
		LeanTween.moveLocalY(viewObjects["Icon"], -1.4f, 0.1f);
		LeanTween.alpha(viewObjects["Shadow"], 0, .13f);
    }

    public void OnPointerUp(Transform transform, Dictionary<string, GameObject> viewObjects, PointerEventData eventData)
    {
		CanvasRenderer down = viewObjects["DownImage"].GetComponent<CanvasRenderer>();
		CanvasRenderer normal = viewObjects["NormalImage"].GetComponent<CanvasRenderer>();

		LeanTween.value(viewObjects["DownImage"], down.SetAlpha, down.GetAlpha(), 0, .2f);
		LeanTween.value(viewObjects["NormalImage"], normal.SetAlpha, normal.GetAlpha(), 1, .2f);

		LeanTween.moveLocalY(viewObjects["Icon"], 0, 0.16f);
		LeanTween.alpha(viewObjects["Shadow"], 1, .2f);
    }

    public void OnSelect(Transform transform, Dictionary<string, GameObject> viewObjects)
    {
    }

    public void OnDeselect(Transform transform, Dictionary<string, GameObject> viewObjects)
    {
    }
}
