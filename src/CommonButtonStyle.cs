/*
 * Swaps a button between two stacked visuals, the "Down" and "Normal" children, by setting their
 * CanvasRenderer alpha so only one shows at a time. Init hides "Down" once. Pointer down shows
 * "Down" and hides "Normal", and pointer up reverses that. Both keys must be in viewObjects or the
 * indexer throws. Selection events do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class CommonButtonStyle : IButtonStyle
{
	public CommonButtonStyle () {}

	public void Init(GameObject gameObject, Dictionary<string, GameObject> viewObjects)
	{
		CanvasRenderer downRenderer = viewObjects["Down"].GetComponent<CanvasRenderer>();
		// Only Init checks for a missing renderer; the pointer handlers assume both renderers
		// exist.
		if(downRenderer != null) downRenderer.SetAlpha(0);
	}

	public void OnPointerDown(Transform transform, Dictionary<string, GameObject> viewObjects, PointerEventData eventData)
	{
		CanvasRenderer downRenderer = viewObjects["Down"].GetComponent<CanvasRenderer>();
		CanvasRenderer normalRenderer = viewObjects["Normal"].GetComponent<CanvasRenderer>();
		
		downRenderer.SetAlpha(1);
		normalRenderer.SetAlpha(0);
	}
	
	public void OnPointerUp(Transform transform, Dictionary<string, GameObject> viewObjects, PointerEventData eventData)
	{
		CanvasRenderer downRenderer   = viewObjects["Down"].GetComponent<CanvasRenderer>();
		CanvasRenderer normalRenderer = viewObjects["Normal"].GetComponent<CanvasRenderer>();

		downRenderer.SetAlpha(0);
		normalRenderer.SetAlpha(1);
	}

	public void OnSelect(Transform transform, Dictionary<string, GameObject> viewObjects) {}
	public void OnDeselect(Transform transform, Dictionary<string, GameObject> viewObjects) {}
}
