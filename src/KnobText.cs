/*
 * Puts the level number on a marker by instantiating a prefab and setting its TextMesh text.
 */
using UnityEngine;

internal class KnobText : MonoBehaviour {
  /// <summary>
  /// Loaded once, when the class is first used, and shared by all markers.
  /// </summary>
  private static readonly GameObject textPrefab = Resources.Load<GameObject>("Prefabs/Map/KnobText");


  public static KnobText DrawText(int levelId, GameObject parent) {
    GameObject text = (GameObject) Instantiate(textPrefab);
    text.transform.parent = parent.transform;
    text.transform.localPosition = Vector3.zero;
    text.GetComponent<TextMesh>().text = levelId.ToString();
    return text.AddComponent<KnobText>();
  }

  public void Destroy() {
    Destroy(gameObject);
  }
}
