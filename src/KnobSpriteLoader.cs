/*
 * Supplies the shared marker sprites from one Resources folder. Every sprite in that folder is
 * loaded when the class is first used. The first getter call then sorts them into named fields by
 * sprite name, and later calls reuse those fields.
 */
using UnityEngine;

internal static class KnobSpriteLoader {
  private const string KNOB_PARTS_SPRITES_PATH = "Sprites/Map/Knob";
  private static Sprite[] sprites = Resources.LoadAll<Sprite>(KNOB_PARTS_SPRITES_PATH);
  /// <summary>
  /// Set once setSprites has run; every getter checks it first.
  /// </summary>
  private static bool isSet = false;
  private static Sprite btn_complete;
  private static Sprite btn_current;
  private static Sprite btn_disabled;
  private static Sprite portrait_friend;
  private static Sprite portrait_user;
  private static Sprite portrait_default;
  private static Sprite star;

  private static void setSprites() {
    foreach(Sprite sprite in sprites) {
      // Names not listed here are ignored. A listed name missing from the folder leaves its getter
      // returning null, and if two sprites share a name the later one wins.
      switch(sprite.name) {
        case "btn_complete":
          btn_complete = sprite;
          break;
        case "btn_current":
          btn_current = sprite;
          break;
        case "btn_disabled":
          btn_disabled = sprite;
          break;
        case "portrait_friend":
          portrait_friend = sprite;
          break;
        case "portrait_user":
          portrait_user = sprite;
          break;
        case "portrait_default":
          portrait_default = sprite;
          break;
        case "star":
          star = sprite;
          break;
        default:
          break;
      }
    }
    isSet = true;
  }

  public static Sprite GetPortraitDefault() {
    if(!isSet) {
      setSprites();
    }
    return portrait_default;
  }

  public static Sprite GetButtonComplete() {
    if(!isSet) {
      setSprites();
    }
    return btn_complete;
  }

  public static Sprite GetButtonCurrent() {
    if(!isSet) {
      setSprites();
    }
    return btn_current;
  }

  public static Sprite GetButtonDisabled() {
    if(!isSet) {
      setSprites();
    }
    return btn_disabled;
  }

  public static Sprite GetPortraitFriend() {
    if(!isSet) {
      setSprites();
    }
    return portrait_friend;
  }

  public static Sprite GetPortraitUser() {
    if(!isSet) {
      setSprites();
    }
    return portrait_user;
  }

  public static Sprite GetStar() {
    if(!isSet) {
      setSprites();
    }
    return star;
  }


  

}
