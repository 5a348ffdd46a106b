/*
 * Audio provider contract: plays sound effects and switches the current Scene.
 */
namespace com.brataren.audio
{
	interface Audio : Provider
	{
		void PlayEffect (Effect effect);
		void SetScene (Scene scene);
	}
}
