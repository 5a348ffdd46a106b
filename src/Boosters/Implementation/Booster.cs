/*
 * Booster contract: Execute runs the booster, and GetDelay reports a float delay.
 */
namespace Boosters.Implementation
{
	public interface Booster
	{
		void Execute ();
		float GetDelay ();
	}
}
