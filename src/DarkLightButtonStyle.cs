/*
 * Toggles alpha between the "Down" and "Normal" children and also moves the "Text" child down
 * while the button is pressed, so the label sinks with the button. Init hides Down and sets the
 * text to y 0. Pointer down shows Down, hides Normal and moves the text to y -3, and pointer up
 * reverses both. The "Down", "Normal" and "Text" keys are all required.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UIExtensions;

public class DarkLightButtonStyle : IButtonStyle
{
	public DarkLightButtonStyle () {}
	
	public void Init(GameObject gameObject, Dictionary<string, GameObject> viewObjects)
	{
		CanvasRenderer downRenderer = viewObjects["Down"].GetComponent<CanvasRenderer>();
		if(downRenderer != null) downRenderer.SetAlpha(0);

		RectTransform textRenderer = viewObjects["Text"].GetComponent<RectTransform>();
		// The current local x is passed back unchanged, so only the vertical value differs between
		// the 0 and -3 states.
		textRenderer.SetPositionOfPivot(new Vector2(textRenderer.localPosition.x, 0));
	}
	
	public void OnPointerDown(Transform transform, Dictionary<string, GameObject> viewObjects, PointerEventData eventData)
	{
		CanvasRenderer downRenderer = viewObjects["Down"].GetComponent<CanvasRenderer>();
		CanvasRenderer normalRenderer = viewObjects["Normal"].GetComponent<CanvasRenderer>();
		
		downRenderer.SetAlpha(1);
		normalRenderer.SetAlpha(0);

		RectTransform textRenderer = viewObjects["Text"].GetComponent<RectTransform>();
		textRenderer.SetPositionOfPivot(new Vector2(textRenderer.localPosition.x, -3));
	}
	
	public void OnPointerUp(Transform transform, Dictionary<string, GameObject> viewObjects, PointerEventData eventData)
	{
		CanvasRenderer downRenderer   = viewObjects["Down"].GetComponent<CanvasRenderer>();
		CanvasRenderer normalRenderer = viewObjects["Normal"].GetComponent<CanvasRenderer>();
		
		downRenderer.SetAlpha(0);
		normalRenderer.SetAlpha(1);

		RectTransform textRenderer = viewObjects["Text"].GetComponent<RectTransform>();
		textRenderer.SetPositionOfPivot(new Vector2(textRenderer.localPosition.x, 0));
	}
	
	public void OnSelect(Transform transform, Dictionary<string, GameObject> viewObjects) {}
	public void OnDeselect(Transform transform, Dictionary<string, GameObject> viewObjects) {}
}
