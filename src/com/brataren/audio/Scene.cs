/*
 * Audio scenes; NONE is the default zero value.
 */
namespace com.brataren.audio
{
	public enum Scene
	{
		NONE,
		MAP,
		LOSE,
		GAME
	}
}
