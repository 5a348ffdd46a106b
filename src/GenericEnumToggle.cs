/*
 * Wraps a Unity Toggle on the same object and reports its enumType, together with the new state,
 * through onToggled. The isOn setter removes the listeners before it sets the value and adds them
 * back afterwards, so a change made from code raises no callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GenericEnumToggle<T> : MonoBehaviour
{
	private Toggle _toggle;
	private Text _textField;

    public T enumType;
    public Action<T, bool> onToggled;

	public bool isOn
	{
		get {return toggle.isOn;}
		set {
			toggle.onValueChanged.RemoveAllListeners ();
			toggle.isOn = value;
			toggle.onValueChanged.AddListener (OnToggleClick);
		}
	}

	public Toggle toggle
	{
		get
		{
			if (_toggle == null)
			{
				_toggle = GetComponent<Toggle>();
			}
			return _toggle;
		}
		set { _toggle = value; }
	}

	public Text textField
	{
		get
		{
			if(_textField == null)
			{
				_textField = transform.FindChild ("Label").GetComponent<Text> ();
			}
			return _textField;
		}
		set{ _textField = value; }
	}

	void Start()
	{
		// Clearing first leaves exactly one OnToggleClick listener, even if the isOn setter has
		// already added one.
		toggle.onValueChanged.RemoveAllListeners ();
		toggle.onValueChanged.AddListener (OnToggleClick);
	}
	
	void OnDestroy()
	{
		toggle.onValueChanged.RemoveAllListeners ();
	}

    void OnToggleClick(bool value)
    {
        if(onToggled != null)
        {
            onToggled(enumType, value);
        }
    }
}
