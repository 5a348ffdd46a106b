/*
 * Creates a marker's base button sprite, choosing the current, complete or disabled look, and
 * places it slightly below the marker's centre.
 */
using UnityEngine;

internal class KnobBase : MonoBehaviour {
  public static KnobBase DrawBase(bool isCurrent, bool isCompleted, GameObject parent) {
    GameObject baseGO = new GameObject("Base");
    SpriteRenderer baseRenderer = baseGO.AddComponent<SpriteRenderer>();
    Sprite sprite;
    // Completed wins: isCurrent with isCompleted true still gets the complete sprite.
    if(isCurrent && !isCompleted) {
      sprite = KnobSpriteLoader.GetButtonCurrent();
    }
    else if(isCompleted) {
      sprite = KnobSpriteLoader.GetButtonComplete();
    }
    else {
      sprite = KnobSpriteLoader.GetButtonDisabled();
    }
    baseRenderer.sortingLayerName = "Map";
    // This is the lowest of the marker's sorting orders, so stars, portraits and avatar draw above
    // it.
    baseRenderer.sortingOrder = 10501;
    baseRenderer.sprite = sprite;

    baseGO.transform.parent = parent.transform;
    baseGO.transform.localPosition = new Vector3(0f, -0.16f);
    baseGO.transform.localScale = Vector3.one;

    return baseGO.AddComponent<KnobBase>();
  }

  public void Destroy() {
    Destroy(gameObject);
  }
}
