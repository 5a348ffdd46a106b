/// <summary>
/// Platform provider whose single operation shows the achievements screen.
/// </summary>
interface PlatformServices : Provider {

	void ShowAchievements();
}
