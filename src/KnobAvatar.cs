/*
 * Draws the player's avatar one unit above a level marker, as a frame sprite with a photo sprite
 * at 0.7 scale inside it. The photo is the logged-in Facebook user's picture, or else a default
 * portrait. Show grows both parts from zero after a half-second delay. Hide shrinks the whole
 * avatar over half a second and then destroys it.
 */
using UnityEngine;

internal class KnobAvatar : MonoBehaviour {
  GameObject canvas;
  GameObject photo;
  public static KnobAvatar DrawAvatar(GameObject parent)
  {
    GameObject go = new GameObject("Avatar");
    go.transform.parent = parent.transform;
    go.transform.localPosition = new Vector3(0f, 1f, 0f);
    KnobAvatar avatar = go.AddComponent<KnobAvatar>();
    avatar.drawAvatar();
    return avatar;
  }

  private void drawAvatar()
  {
    {
      canvas = new GameObject("Canvas");
      canvas.transform.parent = gameObject.transform;
      canvas.transform.localPosition = Vector3.zero;
      SpriteRenderer baseRenderer = canvas.AddComponent<SpriteRenderer>();
      baseRenderer.sortingLayerName = "Map";
      // The frame sorts one above the photo (10514), so it draws over the picture's edges.
      baseRenderer.sortingOrder = 10515;
      baseRenderer.sprite = KnobSpriteLoader.GetPortraitUser();      
    }

    {
      photo = new GameObject("Photo");
      photo.transform.parent = gameObject.transform;
      photo.transform.localPosition = new Vector3(0f, 0.25f, 0f);
      photo.transform.localScale = Vector3.one * 0.7f;
      SpriteRenderer baseRenderer = photo.AddComponent<SpriteRenderer>();
      baseRenderer.sortingLayerName = "Map";
      baseRenderer.sortingOrder = 10514;
      if(Locator.GetFacebookManager().IsLoggedIn()) {
        var texture = Locator.GetFacebookManager().GetMe().GetPicture();
        texture.filterMode = FilterMode.Bilinear;
        // The sprite covers the whole texture and is pivoted at its centre.
        baseRenderer.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

      }
      else {
        baseRenderer.sprite = KnobSpriteLoader.GetPortraitDefault();
      }

    }
  }



  public void Destroy() {
    Destroy(gameObject);
  }

  public void Hide() {
    LeanTween.scale(gameObject, Vector3.zero, 0.5f).setOnComplete(Destroy);
  }

  public void Show() {
    // Show relies on drawAvatar having set photo and canvas.
    gameObject.transform.localScale = Vector3.one;
    photo.transform.localScale = Vector3.zero;
    canvas.transform.localScale = Vector3.zero;
    // The target of 0.7 matches the photo's resting scale set in drawAvatar.
    LeanTween.scale(photo, Vector3.one * 0.7f, 0.5f).setDelay(0.5f);
    LeanTween.scale(canvas, Vector3.one, 0.5f).setDelay(0.5f);
  }
}
