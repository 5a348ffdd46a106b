/*
 * Contract for an achievement service: topics are triggered with a count defaulting to 1,
 * completed ids are listed per platform, and completion listeners receive two strings.
 */
using System;
using System.Collections.Generic;

internal interface Achievement : Provider
{
    void Trigger(Achievements.AchievementTopic topic, int value = 1);
    List<string> GetCompletedPlayServicesAchievementIds();
    List<string> GetCompletedGameCenterAchievementIds();
    void AddCompletionListener(Action<string, string> listener);
    void RemoveCompletionListener(Action<string, string> listener);
    void CompleteAchievementByGameCenterId(string gameCenterId);
    void CompleteAchievementByPlayServicesId(string playServicesId);
}
