/*
 * Editor tab: Init with a container and EditorData, then added to or removed from containers, with
 * Added and Removed hooks.
 */
using UnityEngine;
using UnityEngine.UI;

public interface ITabView {

	void Init(RectTransform container, EditorData editorData);

	void AddToContainer(RectTransform container);

	void RemoveFromContainer(RectTransform container);

	void Added();
	
	void Removed();
}
