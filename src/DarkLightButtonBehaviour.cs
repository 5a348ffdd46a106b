/*
 * Sets up a button at start. It picks dark or light sprites for its Down and Normal children,
 * fills the label from the localization table, and hands those children to its StyleButton with
 * DarkLightButtonStyle. It also re-localizes the label on every language change and unregisters
 * that listener on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DarkLightButtonBehaviour : MonoBehaviour {	
	public Sprite DarkDownSprite;
	public Sprite DarkNormalSprite;
	public Sprite LightDownSprite;
	public Sprite LightNormalSprite;

	public string LocalizationKey;
	public Text TextField;

	public bool IsDark = true;

	void Start ()
	{
		if (IsDark)
		{
			transform.FindChild("Down").GetComponent<Image>().sprite = DarkDownSprite;
			transform.FindChild("Normal").GetComponent<Image>().sprite = DarkNormalSprite;
		}
		else
		{
			transform.FindChild("Down").GetComponent<Image>().sprite = LightDownSprite;
			transform.FindChild("Normal").GetComponent<Image>().sprite = LightNormalSprite;
		}

		// LocalizationKey is upper-cased and parsed as a Dict member name, and Enum.Parse throws
		// if no member matches, so the key must name an existing entry.
		TextField.text = Locator.GetLocalization().GetString((Dict) System.Enum.Parse(typeof(Dict), LocalizationKey.ToUpper()));
		
		Dictionary<string, GameObject> viewObjects = new Dictionary<string, GameObject>
		{
				{ "Down", transform.FindChild("Down").gameObject }, 
				{ "Normal", transform.FindChild("Normal").gameObject }, 
				{ "Text", transform.FindChild("Text").gameObject }
		};

		StyleButton button = GetComponent<StyleButton>();

		button.SetStyle(typeof(DarkLightButtonStyle), viewObjects);

		Locator.GetSettings().AddLanguageListener(OnLaguageChange);
	}

	void OnLaguageChange (Language obj)
	{
		TextField.text = Locator.GetLocalization().GetString((Dict) System.Enum.Parse(typeof(Dict), LocalizationKey.ToUpper()));
	}

	void OnDestroy ()
	{
		Locator.GetSettings().RemoveLanguageListener(OnLaguageChange);
	}
}
