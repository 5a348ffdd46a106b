using UnityEngine;

// UICanvases should call AddListeners(), RemoveListeners() at OnEnable(), OnDisable()
public interface UIScreenBase {
	/// <summary>
	/// Every AddListeners needs a matching RemoveListeners so that disabled screens keep no
	/// subscriptions.
	/// </summary>
	void AddListeners();
	void RemoveListeners();
}
