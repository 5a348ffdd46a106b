/*
 * Keeps a running score that is loaded from the local DB and added to in memory. UpdateLeaderboard
 * pushes the key and score to registered callbacks and then saves the score.
 */
using System;
using System.Collections.Generic;

internal class LeaderboardProvider : Leaderboard, Provider
{
    private List<Action<string, long>> listeners = new List<Action<string, long>>();

    public LeaderboardProvider()
    {
    }

    private long _score;
    private static string LEADERBOARD_IOS_ID = "LEADERBOARD_IOS_ID_PLACEHOLDER";
    private static string LEADERBOARD_ANDROID_ID = "LEADERBOARD_ANDROID_ID_PLACEHOLDER";
    private static string LEADERBOARD_SCORE_KEY = "leaderboard_score_1";

    public void Start()
    {
        _score = Locator.GetDB().GetLong(LEADERBOARD_SCORE_KEY, 0L);
    }

    public void Destroy()
    {
    }

    /// <summary>
    /// Changes only the in-memory total; nothing is saved until UpdateLeaderboard runs.
    /// </summary>
    public void AddScore(long add)
    {
        _score += add;
    }

    public void UpdateLeaderboard()
    {
        UpdateListeners();
    }

    public void AddListener(Action<string, long> listener)
    {
        listeners.Add(listener);
    }

    public void RemoveListener(Action<string, long> listener)
    {
        if (listeners.Contains(listener))
        {
            listeners.Remove(listener);
        }
    }

    private void UpdateListeners()
    {
        string key = string.Empty;
        // Listeners receive the Android leaderboard id. All callbacks run before the score is
        // written to the DB.
        key = LEADERBOARD_ANDROID_ID;

        for (int i = 0; i < listeners.Count; i++)
        {
            listeners[i].Invoke(key, _score);
        }
        Locator.GetDB().SetLong(LEADERBOARD_SCORE_KEY, _score, true);
    }
}
