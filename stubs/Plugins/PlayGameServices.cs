// Stand-in for Prime31's Play Game Services plugin: sign-in succeeds; unlocks and scores are recorded, printed and answered.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices {
	public static readonly List<string> UnlockedAchievements = new List<string>();
	public static readonly List<KeyValuePair<string, long>> SubmittedScores = new List<KeyValuePair<string, long>>();
	static bool signedIn;

	static PlayGameServices() {
		Engine.OnReset += () => {
			signedIn = false;
			UnlockedAchievements.Clear();
			SubmittedScores.Clear();
			GPGManager.clear();
		};
	}

	/// <summary>
	/// Sign-in always succeeds here and raises authenticationSucceededEvent with the id "player"
	/// before returning. The real plugin goes through Google's sign-in and may raise
	/// authenticationFailedEvent instead.
	/// </summary>
	public static void authenticate() {
		signedIn = true;
		Debug.Log("PlayGameServices: signed in");
		GPGManager.authenticationSucceeded("player");
	}

	public static bool isSignedIn() { return signedIn; }

	public static void showAchievements() { Debug.Log("PlayGameServices: achievements " + string.Join(", ", UnlockedAchievements)); }

	public static void unlockAchievement(string achievementId, bool fullScreen) {
		bool newlyUnlocked = !UnlockedAchievements.Contains(achievementId);
		if(newlyUnlocked) UnlockedAchievements.Add(achievementId);
		Debug.Log("PlayGameServices: unlock achievement " + achievementId);
		GPGManager.unlockAchievementSucceeded(achievementId, newlyUnlocked);
	}

	public static void submitScore(string leaderboardId, long score) {
		SubmittedScores.Add(new KeyValuePair<string, long>(leaderboardId, score));
		Debug.Log("PlayGameServices: score " + score + " to " + leaderboardId);
	}
}

public static class GPGManager {
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;
	public static event Action<string, string> unlockAchievementFailedEvent;

	internal static void authenticationSucceeded(string playerId) { authenticationSucceededEvent?.Invoke(playerId); }
	internal static void unlockAchievementSucceeded(string achievementId, bool newlyUnlocked) { unlockAchievementSucceededEvent?.Invoke(achievementId, newlyUnlocked); }

	internal static void clear() {
		authenticationSucceededEvent = null;
		authenticationFailedEvent = null;
		unlockAchievementSucceededEvent = null;
		unlockAchievementFailedEvent = null;
	}
}
