/*
 * Draws the star rating under a completed level marker, laying out one, two or three star sprites
 * in fixed patterns as children of a Stars object.
 */
using UnityEngine;

internal class KnobStars : MonoBehaviour {
  private static readonly Vector3 STARS_1_STAR_1 = new Vector3(0f, -0.6f, 0f);
  private static readonly Vector3 STARS_2_STAR_1 = new Vector3(-0.25f, -0.5f, 0f);
  private static readonly Vector3 STARS_2_STAR_2 = new Vector3(0.25f, -0.5f, 0f);
  private static readonly Vector3 STARS_3_STAR_1 = new Vector3(-0.4f, -0.4f, 0f);
  /// <summary>
  /// The three-star layout forms an arc with the middle star lowest.
  /// </summary>
  private static readonly Vector3 STARS_3_STAR_2 = new Vector3(0f, -0.6f, 0f);
  private static readonly Vector3 STARS_3_STAR_3 = new Vector3(0.4f, -0.4f, 0f);

  public static KnobStars DrawStars(int starCount, GameObject parent) {
    GameObject starsGO = new GameObject("Stars");
    starsGO.transform.parent = parent.transform;
    starsGO.transform.localPosition = Vector3.zero;
    KnobStars starsBase = starsGO.AddComponent<KnobStars>();
    starsBase.stars = starCount;
    starsBase.drawStars();
    return starsBase;
  }

  private int stars;

  private void drawStars() {
    // Any count other than 1, 2 or 3, such as 0, adds no stars but still leaves the empty Stars
    // object.
    if(stars == 1) {
      addStar(STARS_1_STAR_1);
    }
    else if(stars == 2) {
      addStar(STARS_2_STAR_1);
      addStar(STARS_2_STAR_2);
    }
    else if(stars == 3) {
      addStar(STARS_3_STAR_1);
      addStar(STARS_3_STAR_2);
      addStar(STARS_3_STAR_3);
    }
    else {
      return;
    }
  }

  private void addStar(Vector3 pos) {
    GameObject star = new GameObject("Star");
    star.transform.parent = gameObject.transform;
    star.transform.localPosition = pos;
    SpriteRenderer starRenderer = star.AddComponent<SpriteRenderer>();
    starRenderer.sortingLayerName = "Map";
    // This is one above the base sprite's 10501, so the stars show over the button.
    starRenderer.sortingOrder = 10502;
    starRenderer.sprite = KnobSpriteLoader.GetStar();
  }

  public void Destroy() {
    Destroy(gameObject);
  }



}
