/// <summary>
/// Video ad kinds; NONE is 0, followed by LIFE and BOOSTER.
/// </summary>
enum VideoAdType {
	NONE,
	LIFE,
	BOOSTER
}
