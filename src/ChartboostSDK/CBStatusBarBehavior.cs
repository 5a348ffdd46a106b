/*
 * Enumerates three status bar behaviors; Ignore is the default zero value.
 */
namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	}
}
