/*
 * Bridges the Google Play Games plugin to the game's PlatformServices interface. Start hooks the
 * plugin's sign-in and unlock events and the game's achievement and leaderboard listeners, then
 * begins sign-in. Completed achievements and leaderboard scores reach Play Games only while signed
 * in; otherwise they are dropped. The sign-in result is saved as a DB flag, and Destroy detaches
 * every handler Start attached.
 */
using System;
using UnityEngine;

/// <summary>
/// From native plugin to PlatformServices
/// </summary>
class AndroidPlatformServicesAdapter : PlatformServices, Provider {
  /// <summary>
  /// DB key that is set to true when sign-in fails and back to false when it succeeds.
  /// </summary>
  private const String KEY_AUTHENTICATE_CANCELED = "play_services_canceled";

  public AndroidPlatformServicesAdapter() {}

  /// <summary>
  /// Handlers are attached before initialize() so the result of the sign-in it starts is not
  /// missed.
  /// </summary>
  public void Start() {
    GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
    GPGManager.authenticationFailedEvent += authenticationFailedEvent;
    GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
    GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;

    Locator.GetAchievement().AddCompletionListener(onAchievementCompleted);
    Locator.GetLeaderboard().AddListener(onLeaderboardUpdate);

    initialize();
  }

  public void Destroy() {
    GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
    GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
    GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
    GPGManager.unlockAchievementSucceededEvent -= unlockAchievementSucceededEvent;

    Locator.GetAchievement().RemoveCompletionListener(onAchievementCompleted);
    Locator.GetLeaderboard().RemoveListener(onLeaderboardUpdate);
  }

  /// <summary>
  /// When not signed in, this starts sign-in instead of opening the list, so the player has to ask
  /// again after signing in.
  /// </summary>
  public void ShowAchievements() {
    if (PlayGameServices.isSignedIn()) {
      PlayGameServices.showAchievements();
    } else {
      PlayGameServices.authenticate();
    }
  }

  private void initialize() {
    PlayGameServices.authenticate();
  }

  /// <summary>
  /// Only the Play Services id is used; gameCenterId is ignored on this platform.
  /// </summary>
  private void onAchievementCompleted(String playServicesId, String gameCenterId) {
    if (PlayGameServices.isSignedIn()) {
      PlayGameServices.unlockAchievement(playServicesId, true);
    }
  }

  private void onLeaderboardUpdate(String leaderboarId, long score) {
    if (PlayGameServices.isSignedIn()) {
      PlayGameServices.submitScore(leaderboarId, score);
    }
  }

  private void authenticationSucceededEvent(String param) {
    Locator.GetDB().SetBool(KEY_AUTHENTICATE_CANCELED, false, false);
  }

  private void authenticationFailedEvent(String error) {
    Debug.Log("AndroidPlatformServicesAdapter authenticationFailedEvent received + " + error);
    Locator.GetDB().SetBool(KEY_AUTHENTICATE_CANCELED, true, false);
  }

  private void unlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked) {}

  private void unlockAchievementFailedEvent(string achievementId, string error) {}
}
