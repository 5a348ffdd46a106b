/*
 * Edits one Goals.Mode. A toggle group with one toggle per GoalType selects the type, and
 * ModeField rows in fieldContainer form the key/value data. Any toggle switch, field edit, field
 * add or field close rebuilds goalMode.type and goalMode.data from the view. SetGoalMode must be
 * called before Start, because Start builds fields from goalMode.data. Removing the item is left
 * to the owner through onModeRemoveClicked, and Clear tears everything down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModeItem : MonoBehaviour
{
    public Button addFieldButton;
    public RectTransform fieldContainer;
    public Goals.Mode goalMode;
    public RectTransform modeTypeContainer;
    public OnModeRemoveClick onModeRemoveClicked;
    public Button removeModeButton;
    /// <summary>
    /// Each toggle's label is its only link to a GoalType. The text is parsed back into the enum
    /// wherever a toggle is read.
    /// </summary>
    private List<Toggle> toggles;

    private void Start()
    {
        // The toggles must exist before UpdateViewFromGoalMode sets their isOn state.
        SetToggleButtons();
        InitButtonListeners();
        UpdateViewFromGoalMode();
    }

    private void InitButtonListeners()
    {
        addFieldButton.onClick.AddListener(OnAddfieldClick);
        removeModeButton.onClick.AddListener(OnRemoveModeClick);
    }

    private void RemoveButtonListeners()
    {
        addFieldButton.onClick.RemoveAllListeners();
        removeModeButton.onClick.RemoveAllListeners();
    }


    private void OnRemoveModeClick()
    {
        if (onModeRemoveClicked != null)
        {
            // The item only asks its owner; it does not remove itself.
            onModeRemoveClicked(this);
        }
    }

    private void OnAddfieldClick()
    {
        // The new field is already parented, so the UpdateGoalMode below includes it.
        var newField = AddModeField();
        newField.keyInputField.onEndEdit.AddListener(OnFieldEdit);
        newField.valueInputField.onEndEdit.AddListener(OnFieldEdit);
        newField.onClosed = OnFieldClosed;
        UpdateGoalMode();
    }

    private void OnFieldEdit(string value)
    {
        UpdateGoalMode();
    }

    /// <summary>
    /// Rows still flagged as closing are skipped. If two rows share a key, the later one wins.
    /// Values are stored as strings, so {"count": 5} read back from the view becomes {"count":
    /// "5"}.
    /// </summary>
    public Dictionary<string, object> GetModeFieldsForSave()
    {
        var goalData = new Dictionary<string, object>();
        var modeFields = fieldContainer.GetComponentsInChildren<ModeField>();
        for (var i = 0; i < modeFields.Length; i++)
        {
            var fields = modeFields[i];
            if (fields.isDestroyed)
            {
                continue;
            }
            goalData[fields.keyInputField.text] = fields.valueInputField.text;
        }

        return goalData;
    }

    private ModeField AddModeField()
    {
        var newFieldGo = Instantiate(Resources.Load("LevelEditor/ModeField"), Vector3.zero, Quaternion.identity) as GameObject;
        newFieldGo.GetComponent<RectTransform>().SetParent(fieldContainer);
        return newFieldGo.GetComponent<ModeField>();
    }

    private void SetToggleButtons()
    {
        var goalTypes = Enum.GetValues(typeof(Goals.GoalType));
        // The list starts with one slot per GoalType value.
        toggles = new List<Toggle>(goalTypes.Length);
        var group = GetComponent<ToggleGroup>();
   
        for (var i = 0; i < goalTypes.Length; i++)
        {
            var newToggleButton = Instantiate(Resources.Load("LevelEditor/ModeTypeToggle"), Vector2.zero, Quaternion.identity) as GameObject;
            newToggleButton.transform.SetParent(modeTypeContainer);
            var newToggle = newToggleButton.GetComponent<Toggle>();
            // The label is the enum name, which is what ParseEnum later reads back.
            newToggle.GetComponentInChildren<Text>().text = goalTypes.GetValue(i).ToString();
            newToggle.group = group;
            newToggle.onValueChanged.AddListener(OnToggleClick);
            toggles.Add(newToggle);
        }
    }

    /// <summary>
    /// A group switch fires false on the old toggle and true on the new one. Acting only on true
    /// gives one update per switch.
    /// </summary>
    private void OnToggleClick(bool value)
    {
        if (!value)
        {
            return;
        }
        UpdateGoalMode();
    }

    /// <summary>
    /// If no toggle is on, the type stays as it was. The data is always replaced.
    /// </summary>
    private void UpdateGoalMode()
    {
        foreach (var t in toggles)
        {
            if (t.isOn)
            {
                goalMode.type = GEnumUtils.ParseEnum<Goals.GoalType>(t.GetComponentInChildren<Text>().text);
            }
        }
        goalMode.data = GetModeFieldsForSave();
    }

    public void SetGoalMode(Goals.Mode gMode)
    {
        goalMode = gMode;
    }

    public void UpdateViewFromGoalMode()
    {
        // The field texts are set before the toggles below, so any update triggered by a toggle
        // already sees these rows.
        foreach (var k in goalMode.data.Keys)
        {
            var newField = AddModeField();
            newField.keyInputField.text = k;
            newField.valueInputField.text = goalMode.data[k].ToString();
            newField.keyInputField.onEndEdit.AddListener(OnFieldEdit);
            newField.valueInputField.onEndEdit.AddListener(OnFieldEdit);
            newField.onClosed = OnFieldClosed;
        }

      
        // Turning a toggle on fires its listener, which runs UpdateGoalMode and rewrites
        // goalMode.data from the fields as strings.
        foreach (var t in toggles)
        {
            t.isOn = GEnumUtils.ParseEnum<Goals.GoalType>(t.GetComponentInChildren<Text>().text)==goalMode.type;           
        }
    }

    /// <summary>
    /// The closed field is still a child until the end of the frame; its isDestroyed flag keeps it
    /// out of the rebuilt data.
    /// </summary>
    private void OnFieldClosed()
    {
        UpdateGoalMode();
    }

    public void Clear()
    {
        RemoveButtonListeners();
        onModeRemoveClicked = null;

        // ModeField.Clear does not call onClosed, so tearing down the fields leaves goalMode.data
        // as it was.
        var modeFields = fieldContainer.GetComponentsInChildren<ModeField>();
        foreach (var mf in modeFields)
        {
            mf.Clear();
        }

        foreach (var toggle in toggles)
        {
            toggle.transform.SetParent(null);
            toggle.group = null;
            // Listeners are dropped before goalMode is nulled, so no toggle can call
            // UpdateGoalMode afterwards.
            toggle.onValueChanged.RemoveAllListeners();
            Destroy(toggle.gameObject);
        }

        goalMode = null;
        fieldContainer = null;
        addFieldButton = null;
        removeModeButton = null;
        toggles.Clear();
        toggles = null;
        transform.SetParent(null, false);
        Destroy(gameObject);
    }


    public delegate void OnModeRemoveClick(ModeItem item);
}
