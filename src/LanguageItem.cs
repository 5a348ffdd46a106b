/*
 * One row in a language list. SetView shows the language's name and hooks the row's Button, and a
 * click passes the stored language to the single callback set by AddListener. Clear removes the
 * Button listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using com.brataren.init;

public class LanguageItem : MonoBehaviour, UIListItem<Language> {

	private Language _language;
	private bool _selected;
	private Action<Language> onClick;
	
	public GameObject selectedGO;
	public Text textField;

	public Language GetData()
	{
		return _language;
	}
	
	public void SetView(Language data)
	{
		textField.text = LocalizationUtil.GetLanguageName (data);
		_language = data;
		
		GetComponent<Button>().onClick.AddListener(OnButtonClick);
	}

	public void AddListener(Action<Language> onSelected)
	{
		onClick = onSelected;
	}
	
	public void RemoveListener(Action<Language> onSelected)
	{
		onClick = null;
	}
	
	public bool ContainsData(Language selectedData)
	{
		// Compares with ==, so rows match by Language value.
		return _language == selectedData;
	}

	public void SetSelected(bool value)
	{
		_selected = value;
		selectedGO.SetActive(value);
	}
	
	public bool GetSelected()
	{
		return _selected;
	}

	public void Clear()
	{
		GetComponent<Button>().onClick.RemoveAllListeners();
	}

	private void OnButtonClick()
	{
		if(onClick != null)
		{
			onClick(_language);
		}
	}
}
