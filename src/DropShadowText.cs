/*
 * Keeps a text and its drop-shadow copy in step. Setting text or fontSize writes both Text
 * components, while the getters read only the main one.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropShadowText : MonoBehaviour {
	
	public Text normalText;
	public Text dropShadowText;
	
	public string text
	{
		set
		{
			normalText.text = value;
			dropShadowText.text = value;
		}
		get
		{
			return normalText.text;
		}		
	}

	public void SetLayoutHorizontal()
	{
		ContentSizeFitter fitter1 = normalText.GetComponent<ContentSizeFitter>();
		ContentSizeFitter fitter2 = dropShadowText.GetComponent<ContentSizeFitter>();
		// Layout is refreshed only when both texts have a ContentSizeFitter, so the pair are
		// always sized together.
		if(fitter1 != null && fitter2 != null) {
			fitter1.SetLayoutHorizontal();
			fitter2.SetLayoutHorizontal();
		}
	}
	
	public int fontSize
	{
		set
		{
			normalText.fontSize = value;
			dropShadowText.fontSize = value;
		}
		get
		{
			return normalText.fontSize;
		}		
	}
}
