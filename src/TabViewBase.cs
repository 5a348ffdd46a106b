/*
 * Base tab view holding the EditorData and a view GameObject, which subclasses set in Init before
 * it is added. AddToContainer parents the view keeping its layout, centers it and shows it;
 * RemoveFromContainer unparents and hides it. Added and Removed do nothing here.
 */
using UnityEngine;

public class TabViewBase: ITabView {

	protected EditorData editorData;

	protected GameObject view;

	public virtual void Init (RectTransform container, EditorData editorData){
		this.editorData = editorData;
	}

	public virtual void AddToContainer (RectTransform container) {
		RectTransform transform = view.GetComponent<RectTransform>();
		transform.SetParent(container, false);
		transform.localPosition = Vector3.zero;

		view.SetActive (true);
	}

	public virtual	void RemoveFromContainer (RectTransform container) {
		RectTransform transform = view.GetComponent<RectTransform>();
		transform.SetParent (null);

		view.SetActive (false);
	}

	public virtual	void Added () {

	}

	public virtual	void Removed () {

	}
}
