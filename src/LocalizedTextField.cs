/*
 * Fills the attached Text from the localization table, keyed by an upper-cased Dict name, and
 * passes optional variables to GetString. It refreshes on Start and on each OnEnable. It refreshes
 * on language change only when shouldUpdateOnChange is set; that flag governs both registering in
 * Start and unregistering in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]
public class LocalizedTextField : MonoBehaviour
{
	
	public string 	LocalizationKey;
	public string[] variables;
	public bool     shouldUpdateOnChange;

	void Start()
	{
		SetTextField();

		if (shouldUpdateOnChange)
		{
			Locator.GetSettings().AddLanguageListener(OnChange);
		}
	}

	void OnEnable ()
	{
		SetTextField ();
	}

	void OnChange(Language obj)
	{
		SetTextField();
	}

	void SetTextField ()
	{
		Text textField = GetComponent<Text> ();
		
		// An empty key leaves the existing text untouched.
		if (LocalizationKey != string.Empty)
		{
			if (variables.Length > 0) 
			{
				textField.text = Locator.GetLocalization ().GetString ((Dict)System.Enum.Parse (typeof(Dict), LocalizationKey.ToUpper()), variables);
			} 
			else 
			{
				textField.text = Locator.GetLocalization ().GetString ((Dict)System.Enum.Parse (typeof(Dict), LocalizationKey.ToUpper()));
			}
		}
	}

	void OnDestroy()
	{
		if (shouldUpdateOnChange)
		{
			Locator.GetSettings().RemoveLanguageListener(OnChange);
		}
	}
}
