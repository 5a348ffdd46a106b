/// <summary>
/// Provider that returns level data by number, plus A/B test group access.
/// </summary>
interface Level : Provider {
	LevelData GetLevelData(int level);

	LevelData GetLastLevelData();

	bool HasLevel(int level);

	void LateInit();

	string GetABTestGroup();

	string ResetABTestGroup();
}
