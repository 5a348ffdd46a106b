using System;
using System.Collections.Generic;

interface LevelProgress : Provider {

	/// <summary>
	/// The highest unlocked level: 1 at first, then the one after the furthest completed level.
	/// </summary>
	int GetCurrentLevel();

	int GetScore(int level);

	int GetStars(int level);

	int GetTotalStarCount();

	bool HasCompleted(int level);

	/// <summary>
	/// Keeps the best score and stars of each level.
	/// </summary>
	void SetProgress(int level, int stars, int score);

	void OverwriteProgress(int currentLevel, Dictionary<int, int> scores, Dictionary<int, int> stars);

	void AddLevelListener(Action<int> callback);

	void RemoveLevelListener(Action<int> callback);

	void AddScoreListener(Action<int, int> callback);

	void RemoveScoreListener(Action<int, int> callback);

	void AddStarListener(Action<int, int> callback);

	void RemoveStarListener(Action<int, int> callback);
}
