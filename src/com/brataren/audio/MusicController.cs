/*
 * Keeps one music player for the current scene, replacing it when the scene changes and killing it
 * when music is switched off in settings.
 */
using UnityEngine;

namespace com.brataren.audio {
    internal class MusicController {

				private MusicPlayer lastPlayer;
				private Scene currentScene;
				/// <summary>
				/// Recorded even while music is off, so switching music back on resumes the scene
				/// last asked for.
				/// </summary>
				private Scene lastRequestedScene;
				private bool isMusicOn = true;

				public MusicController() {
						isMusicOn = Locator.GetSettings ().GetCurrentMusicState();
						Locator.GetSettings ().AddMusicStateListener (onMusicSettingsChanged);
				}

				public void SetScene (Scene newScene, bool forceStart = false) {
						lastRequestedScene = newScene;
						if (isMusicOn) {
								if (newScene != currentScene || forceStart ) {
										currentScene = newScene;
										// The new player is created before the old one is killed,
										// so the old track fades out while the new one fades in.
										MusicPlayer newPlayer = MusicPlayer.NewPlayer (newScene);
										if (lastPlayer != null) {
												lastPlayer.Kill ();
										}
										lastPlayer = newPlayer;
										newPlayer.Init ();
								}
						}
				}

				private void onMusicSettingsChanged(bool status) {
						if (isMusicOn != status) {
								isMusicOn = status;
								if (!isMusicOn) {
										if (lastPlayer != null) {
												lastPlayer.Kill ();
										}
										lastPlayer = null;
								} else {
									// Forced because currentScene still holds the scene that was
									// playing. If MAP was playing and music is switched off then
									// on, MAP equals currentScene, and without forcing nothing
									// would start.
									SetScene(lastRequestedScene, true);
								}	
						}
				}

				public void Destroy () {
						Locator.GetSettings ().RemoveMusicStateListener (onMusicSettingsChanged);
				}

    }
}
