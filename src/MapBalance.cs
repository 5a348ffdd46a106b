/*
 * Shows the gold balance and sizes its background to fit. SetBalance forces a horizontal layout
 * pass first, so the measured width matches the new text.
 */
using UIExtensions;
using UnityEngine;

public class MapBalance : MonoBehaviour {

    public DropShadowText goldText;
    public RectTransform textBackTransform;

    void OnEnable() {
    }

    public void SetBalance(int value) {
        this.goldText.text = value.ToString();
        goldText.SetLayoutHorizontal();
        var transform = this.goldText.GetComponent<RectTransform>();
        this.textBackTransform.SetWidth(transform.localPosition.x + transform.GetWidth() + 20);
    }
}
