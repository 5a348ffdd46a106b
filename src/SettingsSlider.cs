/*
 * Turns a slider into an on/off switch. After release or enable, the value snaps to 1 when
 * selected and 0 when not. Every SetSelection call raises onChange, even when the state is
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SettingsSlider : Slider {

    public UnityEvent onChange = new UnityEvent();
	bool _selected;
	float valueCache;

	protected override void OnEnable () {
		base.OnEnable();

		if (_selected) {
			normalizedValue = 1;
		}else{
            normalizedValue = 0; 
        }
	}
	
	void CheckSelection () {
		if (_selected){
			normalizedValue = 1;
		}else{
			normalizedValue = 0;
		}
	}
	
	public override void OnPointerDown (PointerEventData eventData) {
		base.OnPointerDown(eventData);
		valueCache = value;
	}
	
	public override void OnPointerUp (PointerEventData eventData) {
		base.OnPointerUp(eventData);

		// A drag that moved the handle picks the nearer end, so releasing at 0.7 selects. A tap
		// that left the value unchanged flips the current state.
		if (valueCache != value) {
			SetSelection(value >= 0.5);
		}else{
			SetSelection(!GetSelection());
		}
	}

	public void SetSelection (bool selectedvalue) {
		_selected = selectedvalue;
		CheckSelection();
		onChange.Invoke();
	}

	public bool GetSelection () {
		return _selected;
	}

    protected override void OnDestroy()
    {
        onChange.RemoveAllListeners();
        onChange = null;

        base.OnDestroy ();
    }

}
