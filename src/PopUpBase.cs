/*
 * Stores the popup's name, which popups expose through their IPopUp members.
 */
using UnityEngine;

public class PopUpBase : MonoBehaviour {
    protected string _popUpName;

    public string GetPopupName() {
        return this._popUpName;
    }

    public void SetPopupName(string value) {
        this._popUpName = value;
    }
}
