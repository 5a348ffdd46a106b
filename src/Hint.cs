/// <summary>
/// Provider that returns a hint string for a given level id.
/// </summary>
interface Hint : Provider {

	string GetHint(int levelId);

}
