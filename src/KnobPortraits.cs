/*
 * Shows up to three portraits beside a level marker, one for each friend whose current level
 * matches. Friends are grouped by level once, into a static cache shared by every marker.
 * ClearFriendsCache empties it, so the next DrawPortraits rebuilds it from the friend list. Each
 * portrait is a frame sprite with a scaled photo inside it.
 */
using System.Collections.Generic;
using UnityEngine;

internal class KnobPortraits : MonoBehaviour {
  private int levelId;
  /// <summary>
  /// Offsets for the first, second and third portraits, a quarter unit apart going right.
  /// </summary>
  private static readonly Vector3[] PORTRAITS = new Vector3[] {new Vector3(0.75f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(1.25f, 0f, 0f)};
  private static bool friendsProcessed = false;
  private static Dictionary<int, List<IFacebookPerson>> friendsInLevels = new Dictionary<int, List<IFacebookPerson>>();

  private static void processFriends() {
    List<IFacebookPerson> friends = Locator.GetFacebookManager().GetFriends();
    foreach(IFacebookPerson friend in friends) {
      int friendLevel = friend.GetCurrentLevel();
      if(friendsInLevels.ContainsKey(friendLevel)) {
        // A friend already in that level's list is not added twice.
        if(!friendsInLevels[friendLevel].Contains(friend)) {
          friendsInLevels[friendLevel].Add(friend);
        }
      }
      else {
        friendsInLevels.Add(friendLevel, new List<IFacebookPerson> { friend });
      }
    }
    friendsProcessed = true;
  }

  public static void ClearFriendsCache() {
    friendsProcessed = false;
    friendsInLevels = new Dictionary<int, List<IFacebookPerson>>();
  }

  public static KnobPortraits DrawPortraits(int levelId, GameObject parent) {
    // The cache is built on the first draw after startup or after a clear.
    if(!friendsProcessed) {
      processFriends();
    }

    GameObject go = new GameObject("Portraits");
    go.transform.parent = parent.transform;
    go.transform.localPosition = Vector3.zero;
    KnobPortraits portrait = go.AddComponent<KnobPortraits>();
    portrait.levelId = levelId;
    portrait.drawPortraits();
    return portrait;
  }

  private void drawPortraits() {
    List<IFacebookPerson> friends = new List<IFacebookPerson>();
    if(friendsInLevels.ContainsKey(levelId)) {
      friends.AddRange(friendsInLevels[levelId]);
    }
    // Friends beyond the third for a level are not shown.
    for(int i = 0; i < friends.Count && i < 3; i++) {
      addPortrait(friends[i], PORTRAITS[i], i);
    }
  }

  private void addPortrait(IFacebookPerson friend, Vector3 pos, int index) {
    GameObject holderGo = new GameObject("Portrait");
    holderGo.transform.parent = gameObject.transform;
    holderGo.transform.localPosition = pos;


    GameObject baseGo = new GameObject("Canvas");
    baseGo.transform.parent = holderGo.transform;
    baseGo.transform.localPosition = Vector3.zero;
    SpriteRenderer baseRenderer = baseGo.AddComponent<SpriteRenderer>();
    baseRenderer.sortingLayerName = "Map";
    // Each later portrait sorts two below the one before, so the first overlaps the rest: index 0
    // gets 10513/10512, index 2 gets 10509/10508.
    baseRenderer.sortingOrder = 10513 - 2 * index;
    baseRenderer.sprite = KnobSpriteLoader.GetPortraitFriend();

    GameObject photoGo = new GameObject("Photo");
    photoGo.transform.parent = holderGo.transform;
    // The photo is nudged slightly left and scaled to 0.32 to sit inside the frame.
    photoGo.transform.localPosition = new Vector3(-0.025f, 0f, 0f);
    photoGo.transform.localScale = Vector3.one * 0.32f;
    SpriteRenderer photoRenderer = photoGo.AddComponent<SpriteRenderer>();
    photoRenderer.sortingLayerName = "Map";
    photoRenderer.sortingOrder = 10512 - 2 * index;

    var texture = friend.GetPicture();
    texture.filterMode = FilterMode.Bilinear;
    photoRenderer.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
  }

  public void Destroy() {
    Destroy(gameObject);
  }
}
