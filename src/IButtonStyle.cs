/*
 * Pluggable visual style for a button. Init receives the button's GameObject and a dictionary of
 * named view objects, and the pointer and selection handlers receive that same kind of dictionary
 * with the Transform. This lets one style act on a button's parts without holding its own
 * references. Pointer handlers also get Unity's PointerEventData.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public interface IButtonStyle {
	void Init(GameObject gameObject,Dictionary<string,GameObject> viewObjects);

	void OnPointerDown(Transform transform,Dictionary<string,GameObject> viewObjects,PointerEventData eventData);

	void OnPointerUp(Transform transform,Dictionary<string,GameObject> viewObjects,PointerEventData eventData);

	void OnSelect(Transform transform,Dictionary<string,GameObject> viewObjects);

	void OnDeselect(Transform transform,Dictionary<string,GameObject> viewObjects);
}
