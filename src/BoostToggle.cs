/*
 * A UI Toggle tagged with a booster type: isOn reads and writes the Toggle directly, and each
 * value change is forwarded through onToggled with that type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoostToggle : MonoBehaviour
{
	public Boosters.BoosterType boostType;
	public Action<Boosters.BoosterType, bool> onToggled;
	public Text textField;
	public Toggle toggle;

	public bool isOn 
	{
		get
		{
			return toggle.isOn;
		}

		set 
		{
			toggle.isOn = value;
		}
	}
	// Use this for initialization
	void Start()
	{
		// Attached in Start, so isOn changes made before the first frame are not forwarded.
		toggle.onValueChanged.AddListener(this.OnToggleClick);
	}

	private void OnToggleClick(bool value)
	{
		if (onToggled != null)
		{
			onToggled(this.boostType, value);
		}
	}

}
