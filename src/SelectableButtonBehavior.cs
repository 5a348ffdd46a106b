/*
 * Provides toggle-button visuals. Each click flips a selected flag that shows either the normal or
 * the selected GameObject. Pointer down and up tween both objects, and an optional text, to a
 * shrunken scale and back. Text buttons look up their label from localizationKey and refresh it on
 * every language change reported by the settings.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using com.brataren.audio;
using UIExtensions;

public class SelectableButtonBehavior : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
	public GameObject normalGO;
	public GameObject selectedGO;

	public bool isTextButton;
	public Text textField;
	public string localizationKey;

	private Vector3 buttonDownScale;
	private Vector3 textDownScale = new Vector3(0.9f, 0.9f);
	private Vector3 scaleCache;

	private Button button;
	
	private bool _selected;

	void Start () 
	{
		button = GetComponent<Button> ();
		scaleCache = normalGO.transform.localScale;

		// The pressed scale is 0.1 smaller in x and y, and the two-argument Vector3 sets z to 0; a
		// start scale of (1, 1, 1) gives (0.9, 0.9, 0).
		buttonDownScale = new Vector3 (scaleCache.x - 0.1f, scaleCache.y - 0.1f);

		CheckView ();

		if (isTextButton) {
			SetText ();
			Locator.GetSettings ().AddLanguageListener (OnLaguageChange);
		}
	}

	private void SetText()
	{
		// The key is uppercased and parsed as a Dict member name; Enum.Parse throws if no member
		// matches.
		textField.text = Locator.GetLocalization ().GetString (
			(Dict)System.Enum.Parse (typeof(Dict), localizationKey.ToUpper ()));
	}

	private void OnLaguageChange (Language obj)
	{
		SetText ();
	}

    private void OnDestroy()
    {
		Locator.GetSettings ().RemoveLanguageListener(OnLaguageChange);
    }

	public void OnPointerDown(PointerEventData eventData) 
	{
		// A non-interactable Button skips the press animation; with no Button component on the
		// object, the press always animates.
		if (button != null && !button.interactable) {
			return;
		}

		LeanTween.scale(normalGO, buttonDownScale, .2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.scale(selectedGO, buttonDownScale, .2f).setEase(LeanTweenType.easeOutBack);

		if (isTextButton) {
			LeanTween.scale (textField.gameObject, textDownScale, .2f).setEase (LeanTweenType.easeOutBack);
		}
	}

	public void OnPointerUp(PointerEventData eventData) 
	{
		if (button != null && !button.interactable) {
			return;
		}

		LeanTween.scale(normalGO, scaleCache, .2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.scale(selectedGO, scaleCache, .2f).setEase(LeanTweenType.easeOutBack);

		if (isTextButton) {
			// Text returns to scale one rather than to a cached scale.
			LeanTween.scale (textField.gameObject, Vector3.one, .2f).setEase (LeanTweenType.easeOutBack);
		}
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		if (button != null && !button.interactable) {
			return;
		}

		// Clicks are ignored while the button is not interactable, so disabled buttons keep their
		// selection.
		SetSelected (!_selected);
	}

	public void SetSelected(bool value)
	{
		_selected = value;
		CheckView ();
	}

	private void CheckView()
	{
		normalGO.SetActive (!_selected);
		selectedGO.SetActive (_selected);
	}

	public bool GetSelection(){
		return _selected;
	}
}
