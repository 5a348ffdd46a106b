/*
 * Loops a sweat-drop animation while the object is enabled. Each cycle plays a drip sound, pops
 * the image in at a raised height, and slides it down after a 1.6 second pause. It then hides the
 * image and waits a random 1.4 to 3.6 seconds before repeating.
 */
using Assets.Scripts.constants;
using UIExtensions;
using UnityEngine;
using UnityEngine.UI;

public class CharacterDropSweat : MonoBehaviour
{
    RectTransform rTrans;
    Image img;
    void Awake()
    {
        rTrans = GetComponent<RectTransform>();
        img = GetComponent<Image>();
    }
    void OnEnable()
    {
        Drip();
    }
    void Drip()
    {
        Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_DRIP);
        img.enabled = true;
        rTrans.SetY(30);
        rTrans.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, 0.12f).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveLocalY(gameObject,-60,3.8f).setEase(LeanTweenType.easeInSine).setDelay(1.6f).setOnComplete(OnDripComplete);
    }

    void OnDripComplete()
    {
        img.enabled = false;
        // The wait is scheduled on this gameObject, so the cancel in OnDisable also stops the loop
        // between drips.
        LeanTween.delayedCall(gameObject,Random.Range(1.4f,3.6f),Drip);
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
    }
}
