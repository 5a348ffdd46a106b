/*
 * Popup contract: animate in or out with an optional completion action, plus name accessors.
 */
using UnityEngine;
using System;

public interface IPopUp {
	void AnimateIn(Action onCompleteAction=null);
	void AnimateOut(Action onCompleteAction=null);
	void Clear();
	void Back();
	bool IsOpen();
	string GetPopupName();
	void SetPopupName(string value);
}
