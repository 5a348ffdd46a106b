using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wraps a Toggle tagged with a SecondWindType. Each change is forwarded with that type, so one
/// handler can serve several toggles.
/// </summary>
public class SecondWindToggle : MonoBehaviour
{
    public Action<SecondWindType, bool> onToggled;
    public SecondWindType secondWindType;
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
            // Setting this from code raises onValueChanged when the value changes, so onToggled
            // fires too.
            toggle.isOn = value;
        }
    }

    private void Start()
    {
        toggle.onValueChanged.AddListener(OnToggleClick);
    }

    private void OnToggleClick(bool value)
    {
        if (onToggled != null)
        {
            onToggled(secondWindType, value);
        }
    }
}
