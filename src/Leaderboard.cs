/*
 * Leaderboard provider: adds long scores, and listeners take a string and a long.
 */
using System;

interface Leaderboard : Provider {

	void AddListener(Action<String, long> listener);

	void RemoveListener(Action<String, long> listener);
	
	void AddScore(long add);
	
	void UpdateLeaderboard();
}
