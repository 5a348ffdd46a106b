/*
 * Gives a generic button press feedback. Pointer down plays the generic UI sound and tweens the
 * normal graphic, and any text, to a smaller scale; pointer up tweens them back. Text buttons
 * localize their label from localizationKey. When the text has a ContentSizeFitter, the graphic is
 * widened to fit the label.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using com.brataren.audio;
using UIExtensions;

public class UICommonButtonBehavior : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public GameObject normal;

	public bool isTextButton;
	public Text textField;
	public string localizationKey;

	private Vector3 buttonDownScale;
	private Vector3 textDownScale = new Vector3(0.9f, 0.9f);
	private Vector3 scaleCache;

	private Button button;

	void Start () 
	{
		button = GetComponent<Button> ();
		scaleCache = normal.transform.localScale;

		// The pressed scale is 0.1 smaller in x and y than the cached one, with z set to 0.
		buttonDownScale = new Vector3 (scaleCache.x - 0.1f, scaleCache.y - 0.1f);

		if (isTextButton) {
			SetText ();
			Locator.GetSettings ().AddLanguageListener (OnLaguageChange);
		}
	}

	private void SetText()
	{
		textField.text = Locator.GetLocalization ().GetString (
			(Dict)System.Enum.Parse (typeof(Dict), localizationKey.ToUpper ()));

		if (textField.GetComponent<ContentSizeFitter> () != null) {
			// The width is the text's preferred width plus 90; a label 120 wide gives a graphic
			// 210 wide.
			normal.GetComponent<RectTransform> ().SetWidth (90 + textField.preferredWidth);
		}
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
		// The sound plays before the interactable check, so non-interactable buttons still sound
		// on press.
		Locator.GetAudio().PlayEffect(Effect.SFX_UI_BTN_GENERIC);

		if (button != null && !button.interactable) {
			return;
		}

		LeanTween.scale(normal, buttonDownScale, .2f).setEase(LeanTweenType.easeOutBack);

		if (isTextButton) {
			
			LeanTween.scale (textField.gameObject, textDownScale, .2f).setEase (LeanTweenType.easeOutBack);
		}
	}

	public void OnPointerUp(PointerEventData eventData) 
	{
		if (button != null && !button.interactable) {
			return;
		}

		LeanTween.scale(normal, scaleCache, .2f).setEase(LeanTweenType.easeOutBack);

		if (isTextButton) {
			LeanTween.scale (textField.gameObject, Vector3.one, .2f).setEase (LeanTweenType.easeOutBack);
		}
	}
}
