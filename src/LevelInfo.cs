/*
 * Level info tab: binds the move and three star inputs, boost toggles, single-choice second wind,
 * character and theme toggle groups, and a list of goal mode items to editorData.levelData. Every
 * control writes into levelData as it changes, and onLevelDataChange runs the other way, pushing
 * levelData into the controls and rebuilding the mode items. Toggle lists are built once in Init
 * from the type lists editorData supplies, each container sized to the toggle height times the
 * count. Boosts are a set with add and remove; the others keep one value.
 */
using System;
using System.Collections.Generic;
using UIExtensions;
using UnityEngine;
using UnityEngine.UI;

public class LevelInfo : TabViewBase, ITabView
{
	private List<BoostToggle> boostToggles;
    private List<SecondWindToggle> secondWindToggles;
	public LevelInfoFields fields;
    public List<LevelCharacterToggle> levelCharacterToggles;
    private List<LevelThemeToggle> themeToggles;
    
	public LevelInfo()
	{
	}

	public override void Init(RectTransform container, EditorData editorData)
	{
		base.Init(container, editorData);

		this.view = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/LevelInfo"), Vector3.zero, Quaternion.identity) as GameObject;
		RectTransform viewTransform = this.view.GetComponent<RectTransform>();
		viewTransform.localPosition = new Vector3();
		fields = view.GetComponent<LevelInfoFields>();

		// These write into levelData on each value change of the fields.
		fields.moveInput.onValueChange.AddListener(this.OnMoveFieldUpdate);
		fields.starInputOne.onValueChange.AddListener(this.OnStarInputOneUpdate);
		fields.starInputTwo.onValueChange.AddListener(this.OnStarInputTwoUpdate);
		fields.starInputThree.onValueChange.AddListener(this.OnStarInputThreeUpdate);
		fields.addModeButton.onClick.AddListener(this.OnAddModeClick);

		// All four toggle lists must exist before SetFields, which loops over them.
		boostToggles = new List<BoostToggle>();
		BuildBoostToggles(fields.boostContainer);

        secondWindToggles = new List<SecondWindToggle>();
        BuildSecondWindToggles(fields.secondWindContainer);

        levelCharacterToggles = new List<LevelCharacterToggle>();
        BuildCharacterToggles(fields.characterContainer);

        themeToggles = new List<LevelThemeToggle>();
        BuildThemeToggles(fields.themeContainer);

        editorData.onLevelDataChange += this.OnLevelDataChange;

		// SetFields also pads goal.stars to three entries, which the star handlers rely on.
		this.SetFields(editorData.levelData);
		this.view.SetActive(false);
	}

    private void BuildThemeToggles(RectTransform themeContainer)
    {
        List<LevelTheme> themeTypes = this.editorData.GetLevelThemeTypes();

        ToggleGroup toggleGroup = themeContainer.GetComponent<ToggleGroup>();

        // height keeps the last toggle's preferred height and the container gets that times the
        // count, e.g. 4 toggles of 30 give 120; with no types it is 0.
        float height = 0;

        foreach(LevelTheme type in themeTypes)
        {
            GameObject toggleObj = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/GenericToggle"), Vector3.zero, Quaternion.identity) as GameObject;
            LevelThemeToggle themeToggle = toggleObj.AddComponent<LevelThemeToggle>();
            RectTransform rectTransform = toggleObj.GetComponent<RectTransform>();
            rectTransform.SetParent(themeContainer, false);
            // isOn is set before onToggled is subscribed, so the initial state is not written back
            // to levelData.
            themeToggle.isOn = this.editorData.levelData.levelInfo.theme == type;
            themeToggle.textField.text = Enum.GetName(typeof(LevelTheme), type);
            themeToggle.enumType = type;
            themeToggle.onToggled += this.OnThemeToggled;
            themeToggle.toggle.group = toggleGroup;
            height = toggleObj.GetComponent<LayoutElement>().preferredHeight;

            this.themeToggles.Add(themeToggle);
        }

        themeContainer.GetComponent<RectTransform>().SetHeight(height * themeToggles.Count);
    }

    /// <summary>
    /// Only the newly selected theme is stored; the false call for the toggle being switched off is
    /// ignored.
    /// </summary>
    private void OnThemeToggled(LevelTheme theme, bool selected)
    {
        if(selected)
        {
            this.editorData.levelData.levelInfo.theme = theme;
        }
    }

    /// <summary>
    /// Uses the SecondWindToggle prefab, which already carries the component; every toggle starts
    /// off and SetFields later turns on the one matching levelData.
    /// </summary>
    private void BuildSecondWindToggles(RectTransform secondWindContainer)
    {
        List<SecondWindType> secondWindTypes = this.editorData.GetSecondWindTypes();

        ToggleGroup toggleGroup = secondWindContainer.GetComponent<ToggleGroup>();

        float height = 0;

        foreach(SecondWindType type in secondWindTypes)
        {
            GameObject toggleObj = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/SecondWindToggle"), Vector3.zero, Quaternion.identity) as GameObject;
            RectTransform rectTransform = toggleObj.GetComponent<RectTransform>();
            rectTransform.SetParent(secondWindContainer, false);
            SecondWindToggle secondToggle = toggleObj.GetComponent<SecondWindToggle>();
            secondToggle.isOn = false;
            secondToggle.textField.text = Enum.GetName(typeof(SecondWindType), type);
            secondToggle.secondWindType = type;
            secondToggle.onToggled += this.OnSecondWindToggled;
            secondToggle.toggle.group = toggleGroup;
            height = toggleObj.GetComponent<LayoutElement>().preferredHeight;

            this.secondWindToggles.Add(secondToggle);
        }

        secondWindContainer.GetComponent<RectTransform>().SetHeight(height * secondWindToggles.Count);
    }

    private void BuildCharacterToggles(RectTransform characaterContainer)
    {
        List<LevelCharacter> levelCharacterTypes = this.editorData.GetCharacterTypes();

        ToggleGroup toggleGroup = characaterContainer.GetComponent<ToggleGroup>();

        float height = 0;

        foreach(LevelCharacter type in levelCharacterTypes)
        {
            GameObject toggleObj = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/GenericToggle"), Vector3.zero, Quaternion.identity) as GameObject;
            LevelCharacterToggle levelCharToggle = toggleObj.AddComponent<LevelCharacterToggle>();
            RectTransform rectTransform = toggleObj.GetComponent<RectTransform>();
            rectTransform.SetParent(characaterContainer, false);
            levelCharToggle.isOn = this.editorData.levelData.levelInfo.character == type;
            levelCharToggle.textField.text = Enum.GetName(typeof(LevelCharacter), type);
            levelCharToggle.enumType = type;
            levelCharToggle.onToggled += this.OnCharacterToggled;
            levelCharToggle.toggle.group = toggleGroup;
            height = toggleObj.GetComponent<LayoutElement>().preferredHeight;

            this.levelCharacterToggles.Add(levelCharToggle);
        }

        characaterContainer.GetComponent<RectTransform>().SetHeight(height * levelCharacterToggles.Count);
    }

    /// <summary>
    /// Only a selection is stored; the false call is ignored.
    /// </summary>
    private void OnCharacterToggled(LevelCharacter character, bool selected)
    {
        if(selected)
        {
            this.editorData.levelData.levelInfo.character = character;
        }
    }

    /// <summary>
    /// Only a selection is stored; the false call is ignored.
    /// </summary>
    private void OnSecondWindToggled(SecondWindType type, bool selected)
    {
        if(selected)
        {
            this.editorData.levelData.secondWindType = type;
        }
    }

	/// <summary>
	/// Boost toggles get no ToggleGroup, so any number can be on; each starts off before it is
	/// subscribed, and SetFields later sets them from levelData.boosts.
	/// </summary>
	private void BuildBoostToggles(RectTransform boostContainer)
	{
		//List all Boost Types.
		List<Boosters.BoosterType> boostTypes = this.editorData.GetBoostTypesList();

		float height = 0;

		foreach (Boosters.BoosterType boost in boostTypes)
		{
			GameObject boostToggleObj = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/BoostToggle"), Vector3.zero, Quaternion.identity) as GameObject;
			RectTransform rectTransform = boostToggleObj.GetComponent<RectTransform>();
			rectTransform.SetParent(boostContainer, false);

			BoostToggle boostToggle = boostToggleObj.GetComponent<BoostToggle>();

			boostToggle.isOn = false;
			boostToggle.textField.text = Enum.GetName(typeof(Boosters.BoosterType), boost);
			boostToggle.boostType = boost;
			boostToggle.onToggled += this.OnBoostToggled;

			height = boostToggleObj.GetComponent<LayoutElement>().preferredHeight;

			boostToggles.Add(boostToggle);
		}

		boostContainer.GetComponent<RectTransform>().SetHeight(height * boostToggles.Count);
	}

	/// <summary>
	/// On adds the booster to levelData, off removes it.
	/// </summary>
	private void OnBoostToggled(Boosters.BoosterType boost, bool selected)
	{
		if (selected)
		{
			this.editorData.levelData.AddBoostType(boost);
		}
		else
		{
			this.editorData.levelData.RemoveBoostType(boost);
		}
	}

	/// <summary>
	/// levelData creates the new goal mode and returns it, and its item is added before the content
	/// is resized.
	/// </summary>
	private void OnAddModeClick()
	{
		AddNewMode(this.editorData.levelData.AddGoalMode());
		ResizeModeContentHeight();
	}

	/// <summary>
	/// The caller resizes the mode content after this.
	/// </summary>
	private ModeItem AddNewMode(Goals.Mode gMode)
	{
		GameObject modeItemObj = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/ModeItem"), Vector3.zero, Quaternion.identity) as GameObject;
		ModeItem newModeItem = modeItemObj.GetComponent<ModeItem>();
		newModeItem.SetGoalMode(gMode);
		newModeItem.onModeRemoveClicked += this.OnModeRemoveClicked;
		modeItemObj.GetComponent<RectTransform>().SetParent(fields.modeContentTransform);
		return newModeItem;
	}

	/// <summary>
	/// Each item goes through RemoveModeItem, which also calls RemoveGoalMode on levelData for its
	/// mode.
	/// </summary>
	private void ClearModes()
	{
		ModeItem[] modeItemArr = fields.modeContentTransform.GetComponentsInChildren<ModeItem>();

		foreach (ModeItem item in modeItemArr)
		{
			RemoveModeItem(item);
		}
		ResizeModeContentHeight();
	}

	private void ResizeModeContentHeight()
	{
		// 200 units per child of the mode content, e.g. three items give 600; the width is kept.
		float h = fields.modeContentTransform.childCount * 200;
		fields.modeContentTransform.sizeDelta = new Vector2(fields.modeContentTransform.sizeDelta.x, h);
	}

	private void OnModeRemoveClicked(ModeItem item)
	{
		RemoveModeItem(item);
		ResizeModeContentHeight();
	}

	private void RemoveModeItem(ModeItem item)
	{
		// The mode leaves levelData before the item's own Clear.
		editorData.levelData.RemoveGoalMode(item.goalMode);
		item.Clear();
	}

	/// <summary>
	/// Fields and toggles are set first, then the old mode items are removed and one item is added
	/// per mode in goal.modes.
	/// </summary>
	private void OnLevelDataChange()
	{
		this.SetFields(editorData.levelData);
		ClearModes();

		List<Goals.Mode> modesList = editorData.levelData.goal.modes;

		for (int i = 0; i < modesList.Count; i++)
		{
			AddNewMode(modesList [i]);
		}

		ResizeModeContentHeight();
	}

	/// <summary>
	/// A stars list with fewer than three entries is padded with zeros to three.
	/// </summary>
	private void SetFields(EditorLevelData levelData)
	{
		LevelInfoFields fields = this.view.GetComponent<LevelInfoFields>();

		fields.moveInput.text = levelData.levelInfo.move.ToString();

		// Padding comes before the text assignments, which can raise onValueChange and run the
		// star handlers that index stars 0 to 2; e.g. a list holding only 500 becomes 500, 0, 0.
		if (editorData.levelData.goal.stars.Count > 2)
		{
			fields.starInputOne.text = editorData.levelData.goal.stars [0].ToString();
			fields.starInputTwo.text = editorData.levelData.goal.stars [1].ToString();
			fields.starInputThree.text = editorData.levelData.goal.stars [2].ToString();
		}
		else
		{
			while (editorData.levelData.goal.stars.Count < 3)
			{
				editorData.levelData.goal.stars.Add(0);
			}

			fields.starInputOne.text = editorData.levelData.goal.stars [0].ToString();
			fields.starInputTwo.text = editorData.levelData.goal.stars [1].ToString();
			fields.starInputThree.text = editorData.levelData.goal.stars [2].ToString();
		}
        
		// Boosts are matched by membership, the other three groups by equality with the stored
		// value.
		foreach (BoostToggle toggle in this.boostToggles)
		{
			bool toggled = editorData.levelData.boosts.Contains(toggle.boostType);
			toggle.isOn = toggled;
		}

        foreach(SecondWindToggle toggle in this.secondWindToggles)
        {
            bool toggled = this.editorData.levelData.secondWindType == toggle.secondWindType;
            toggle.isOn = toggled;
        }

        foreach(LevelCharacterToggle toggle in this.levelCharacterToggles)
        {
            bool toggled = this.editorData.levelData.levelInfo.character == toggle.enumType;
            toggle.isOn = toggled;
        }

        foreach(LevelThemeToggle toggle in this.themeToggles)
        {
            bool toggled = this.editorData.levelData.levelInfo.theme == toggle.enumType;
            toggle.isOn = toggled;
        }
	}

	/// <summary>
	/// Each star field writes a fixed index, so stars must already have three entries, as SetFields
	/// ensures in Init.
	/// </summary>
	private void OnStarInputOneUpdate(string value)
	{
		editorData.levelData.goal.stars [0] = InputParseUtil.ParseInt(value, 0);
	}

	private void OnStarInputTwoUpdate(string value)
	{
		editorData.levelData.goal.stars [1] = InputParseUtil.ParseInt(value, 0);
	}

	private void OnStarInputThreeUpdate(string value)
	{
		editorData.levelData.goal.stars [2] = InputParseUtil.ParseInt(value, 0);
	}

	private void OnMoveFieldUpdate(string value)
	{
		editorData.levelData.levelInfo.move = InputParseUtil.ParseInt(value, 0);
	}
}
