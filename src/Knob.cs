/*
 * Builds and tracks the clickable level markers on the map. Each marker is a GameObject carrying a
 * Knob, kept in the static knobDict by level id so that one registered marker stands for each
 * level. DrawKnob creates a marker, and init reads level progress and adds the base sprite, stars,
 * friend portraits, number text and, for the current level, the player avatar as child objects.
 * Redraw and UpdateKnobs rebuild markers in place. OnDestroy drops a marker from the dictionary
 * only while it is still the registered one.
 */
using System.Collections.Generic;
using UnityEngine;

internal class Knob : MonoBehaviour {
  /// <summary>
  /// Maps each level id to its live marker; registerKnob fills it and OnDestroy trims it.
  /// </summary>
  public static Dictionary<int, Knob> knobDict = new Dictionary<int, Knob>();
  public static void DrawKnob(KnobPlaceholder placeholder) {
    // Takes the placeholder's world position and its parent, so a placeholder must sit under a
    // parent transform.
    DrawKnob(placeholder.gameObject.transform.position, placeholder.LEVEL_ID, placeholder.gameObject.transform.parent.gameObject);
  }
  public static void DrawKnob(Vector3 pos, int levelId, GameObject parent) {
    GameObject knobGO = new GameObject("Knob");
    knobGO.transform.position = pos;
    knobGO.transform.parent = parent.transform;
    Knob knob = knobGO.AddComponent<Knob>();
    knob.levelId = levelId;
    knob.init();
    // Replaces any marker already registered for this level.
    registerKnob(knob, levelId);
  }

  public static bool IsOnScreen(int levelId) {
    return knobDict.ContainsKey(levelId);
  }

  public static Knob GetKnob(int levelId) {
    return knobDict[levelId];
  }

  public static int GetMax() {
    // Returns int.MinValue when no marker is registered.
    int max = int.MinValue;
    foreach(KeyValuePair<int, Knob> pair in knobDict) {
      if(pair.Key > max) {
        max = pair.Key;
      }
    }
    return max;
  }

  public static int GetMin() {
    // Returns int.MaxValue when no marker is registered.
    int min = int.MaxValue;
    foreach(KeyValuePair<int, Knob> pair in knobDict) {
      if(pair.Key < min) {
        min = pair.Key;
      }
    }
    return min;
  }

  public static void Redraw(params int[] levels) {
    foreach(int level in levels) {
      // Levels with no marker on screen are skipped.
      if(knobDict.ContainsKey(level)) {
        Vector3 position = knobDict[level].gameObject.transform.position;
        GameObject parent = knobDict[level].gameObject.transform.parent.gameObject;
        // Unity defers Destroy to the end of the frame, so the old marker is still in knobDict
        // when DrawKnob re-registers. registerKnob removes it, and the old marker's OnDestroy
        // later leaves the new entry alone.
        GameObject.Destroy(knobDict[level].gameObject);
        DrawKnob(position, level, parent);
      }
    }
  }

  public static void UpdateKnobs() {
    // Clearing the cache makes the rebuilt portraits read the friend list again.
    KnobPortraits.ClearFriendsCache();
    // The keys are copied first because Redraw removes and re-adds entries, and changing a
    // Dictionary while enumerating its Keys throws.
    int[] levels = new int[knobDict.Keys.Count];
    knobDict.Keys.CopyTo(levels, 0);
    Redraw(levels);
  }

  private static void registerKnob(Knob knob, int levelId) {
    if(knobDict.ContainsKey(levelId)) {
      GameObject.Destroy(knobDict[levelId].gameObject);
      knobDict.Remove(levelId);
    }
    knobDict.Add(levelId, knob);
  }

  private int levelId;
  /// <summary>
  /// completed and isUserAt are set by setProgress; isUserAt marks the next playable level.
  /// </summary>
  private bool completed;
  private bool isUserAt;

  private KnobBase knobBase;
  private KnobStars knobStars;
  private KnobText knobText;
  private KnobPortraits knobPortraits;
  private KnobAvatar knobAvatar;


  public void OnClick() {
    Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_UI_BTN_GENERIC);
    UICom.NotifyUI(GameEvent.MAPCLICK, new Dictionary<string, object> {{"level", levelId}});
    // Squashes the marker to 75% of its size, then bounces it back to full size.
    LeanTween.scale(gameObject, Vector3.one * 0.75f, 0.16f).setEase(LeanTweenType.easeOutBack).setOnComplete(() => {
      LeanTween.scale(gameObject, Vector3.one, 0.32f).setEase(LeanTweenType.easeOutBounce).setOnComplete(
        () => {
        });
    
    });
  }

  public bool IsEnabled() {
    // SocialMap.Controller forwards taps only to markers for which this returns true.
    return completed || isUserAt;
  }

  public void ShowAvatar(bool animate) {
    // Rebuilds the avatar even if one exists; without animate it appears at full size at once.
    drawAvatar();
    if(animate) {
      knobAvatar.Show();
    }

  }

  public void HideAvatar(bool animate) {
    // There is nothing to hide when no avatar was ever drawn.
    if(knobAvatar == null) {
      return;
    }
    if(animate) {
      knobAvatar.Hide();
    }
    else {
      knobAvatar.Destroy();
    }
  }

  private void setProgress() {
    completed = Locator.GetLevelProgress().HasCompleted(levelId);
    // Example: level 5 not completed, level 4 completed and level 5 not gated gives isUserAt true.
    // Level 1 needs no previous level.
    isUserAt = !completed && (levelId == 1 || Locator.GetLevelProgress().HasCompleted(levelId - 1)) && Locator.GetGating().IsNotGatedOrGateUnlocked(levelId);
  }

  private void init() {
    // The collider is what lets the raycast in SocialMap.Controller hit this marker.
    gameObject.AddComponent<BoxCollider>();
    
    setProgress();
    
    if (isUserAt)
    {
      gameObject.AddComponent<WobbleAnimation>();
    }

    drawSprite();
    drawStars();
    drawPortraits();
    drawText();
    // Only the marker for the player's current level gets the avatar.
    if(Locator.GetLevelProgress().GetCurrentLevel() == this.levelId) {
      drawAvatar();
    }
  }

  private void drawSprite() {
    if(knobBase != null) {
      knobBase.Destroy();
    }
    knobBase = KnobBase.DrawBase(isUserAt, completed, gameObject);
  }

  private void drawStars() {
    if(completed) {
      if(knobStars != null){
        knobStars.Destroy();
      }
      knobStars = KnobStars.DrawStars(Locator.GetLevelProgress().GetStars(levelId), gameObject);
    }
  }

  private void drawText() {
    if(knobText != null) {
      knobText.Destroy();
    }
    knobText = KnobText.DrawText(levelId, gameObject);
  }

  private void drawPortraits() {
    if(knobPortraits != null) {
      knobPortraits.Destroy();
    }
    knobPortraits = KnobPortraits.DrawPortraits(levelId, gameObject);
  }

  private void drawAvatar() {
    if(knobAvatar != null) {
      knobAvatar.Destroy();
    }
    knobAvatar = KnobAvatar.DrawAvatar(gameObject);

  }

  public void OnDestroy() {
    Knob registered;
    if(knobDict.TryGetValue(levelId, out registered) && registered == this) {
      knobDict.Remove(levelId);
    }
  }
}
