/*
 * PlatformServices provider that does nothing: every method, ShowAchievements included, has an
 * empty body.
 */
using UnityEngine;

class MockPlatformServicesProvider : PlatformServices, Provider {
  public MockPlatformServicesProvider() {}

  public void Start() {}

  public void Destroy() {}

  public void Initialize() {}

  public void ShowAchievements() {
  }
}
