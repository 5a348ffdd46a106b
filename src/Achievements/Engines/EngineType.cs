/*
 * Two engine kinds; COUNTING is 0 and so the default value.
 */
namespace Achievements.Engines{
	public enum EngineType {
		COUNTING,
		VALUE
	}
}
